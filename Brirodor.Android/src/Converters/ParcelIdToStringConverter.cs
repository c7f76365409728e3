/*
 * Turns a parcel id string into localized text from the shared text source: "1" gives the
 * WaitAcceptGift text, any other non-null value gives the AcceptGift text, and null gives an empty
 * string.
 */
using Cirrious.CrossCore.Converters;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels;
using Brirodor.Core.Utils;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class ParcelIdToStringConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return SharedTextSourceSingleton.Instance.SharedTextSource.GetText(value == "1" 
                            ? LocalizedTextEnum.WaitAcceptGift : LocalizedTextEnum.AcceptGift);
            }
            return string.Empty;
        }
    }
}
