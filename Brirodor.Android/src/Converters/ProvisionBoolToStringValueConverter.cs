/*
 * Chooses a button caption from a bool through the shared text source: true gives the localized
 * Save text, and false gives the localized Next text.
 */
using Cirrious.CrossCore.Converters;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels;
using Brirodor.Core.Utils;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class ProvisionBoolToStringValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
			if(value){
				return SharedTextSourceSingleton.Instance.SharedTextSource.GetText (LocalizedTextEnum.Save);
			}

            return SharedTextSourceSingleton.Instance.SharedTextSource.GetText(LocalizedTextEnum.Next);
        }
    }
}
