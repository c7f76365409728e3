/*
 * Turns a provision status code into a bool, and the parameter names which flag is wanted.
 */
using Cirrious.CrossCore.Converters;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels;
using Brirodor.Core.Utils;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class ProvisionMenuConverter : MvxValueConverter<string, bool>
    {
        protected override bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
			// The parameter is cast, so it must be a string or null. For "check", only "2" gives
			// true.
			if((string)parameter == "check")
			{
				switch (value)
				{
					case "1":
                        return false;
					case "2":
                        return true;
					case "3":
                        return false;							
				}
			}

			// For "enable", "1" and "2" give true. "3", unknown codes, null and any other
			// parameter all fall through to false.
			if((string)parameter == "enable")
			{
				switch (value)
				{
					case "1":
                        return true;
					case "2":
                        return true;
					case "3":
                        return false;							
				}				
			}

			return false;
        }
    }
}
