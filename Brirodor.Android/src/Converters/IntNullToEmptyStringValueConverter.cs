/*
 * Two-way converter between an int and its text, with the parameter string as the format.
 */
using Cirrious.CrossCore.Converters;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class IntNullToEmptyStringValueConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            var formatters = parameter as string;

            // With no format, the N0 pattern is used, so 12345 in en-US becomes "12,345".
            if (string.IsNullOrEmpty(formatters))
            {
                return value.ToString("N0", culture);
            }

            return value.ToString(formatters, culture);
        }

        protected override int ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Blank or whitespace text gives 0. Any other text must parse as an integer, or
            // Convert.ToInt32 throws FormatException.
            if (!string.IsNullOrWhiteSpace(value))
                return System.Convert.ToInt32(value);

            return 0;
        }
    }
}
