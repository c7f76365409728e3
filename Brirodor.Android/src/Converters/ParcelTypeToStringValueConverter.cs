/*
 * Turns a parcel type code into localized text from the shared text source, and returns an empty
 * string for null.
 */
using Cirrious.CrossCore.Converters;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels;
using Brirodor.Core.Utils;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class ParcelTypeToStringValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
			if (value == null) {
				return string.Empty;
			}

			switch (value) {
			case "1":
				return SharedTextSourceSingleton.Instance.SharedTextSource.GetText(LocalizedTextEnum.OrderGiftItem);
			// "2" shares the default branch, so every value other than "1" (for example "3") gets
			// the OrderServiceItem text.
			case "2":
			default:
				return SharedTextSourceSingleton.Instance.SharedTextSource.GetText(LocalizedTextEnum.OrderServiceItem);
			}
        }
    }
}
