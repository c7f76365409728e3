/*
 * Uses the bound string itself as a key into the shared localized text source and returns that
 * text. A null value gives an empty string.
 */
using Cirrious.CrossCore.Converters;
using Brirodor.Core.Utils;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
	public class SharedToStringValueConverter : MvxValueConverter<string, string>
	{
		protected override string Convert (string value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null) {
                return SharedTextSourceSingleton.Instance.SharedTextSource.GetText(value);
			}
			return string.Empty;
		}
	}
}
