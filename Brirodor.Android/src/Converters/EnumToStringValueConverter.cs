using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Localization;
using Brirodor.Core.Utils;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class EnumToStringValueConverter :  MvxValueConverter<Enum, string>
    {
        protected override string Convert(Enum value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binder can be passed as the parameter. Otherwise texts come from the shared
            // Brirodor source.
            var languageBinder = parameter as IMvxLanguageBinder;
            if (!(parameter is IMvxLanguageBinder))
            {
                languageBinder = new MvxLanguageBinder(Constants.GeneralNamespace, Constants.Shared);
            }
            // The enum member name is the lookup key.
            return languageBinder.GetText(value.ToString());
        }
    }
}
