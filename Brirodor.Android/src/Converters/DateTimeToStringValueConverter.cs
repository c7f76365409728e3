/*
 * Formats a bound DateTime as text, and the converter parameter chooses the format.
 */
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class DateTimeToStringValueConverter : MvxValueConverter<DateTime, string>
    {
        private const string DATE_KEY = "Date";
        private const string TIME_KEY = "Time";

        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter, DateTime.ToString() uses the current culture and ignores the
            // culture argument.
            if (parameter == null)
                return value.ToString();

            var keyParameter = parameter as string;

            switch (keyParameter)
            {
                // The Date and Time keys give the short date or short time pattern of the current
                // thread culture, not of culture.
                case DATE_KEY:
                    return value.ToShortDateString();
                case TIME_KEY:
                    return value.ToShortTimeString();
                default:
                    // Any other string is used as a format string, so "yyyy" gives the year. A
                    // parameter that is not a string becomes null, which gives the culture's
                    // general format.
                    return value.ToString(keyParameter, culture);
            }
        }
    }
}
