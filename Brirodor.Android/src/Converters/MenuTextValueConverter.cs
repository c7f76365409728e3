/*
 * Maps a bool to a color string for menu text: true gives the hex value #575A5F, and false gives
 * the color name white.
 */
using Cirrious.CrossCore.Converters;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class MenuTextValueConverter : MvxValueConverter<bool, string>
    {
        protected override string Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value)
            {
                return "#575A5F";
            }
            return "white";
        }
    }
}
