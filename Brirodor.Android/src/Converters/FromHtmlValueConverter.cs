/*
 * Turns a bound HTML string into Android styled text with Html.FromHtml, so a text view can show
 * the markup as formatting.
 */
using Android.Text;
using Cirrious.CrossCore.Converters;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class FromHtmlValueConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return Html.FromHtml(value);
        }
    }
}
