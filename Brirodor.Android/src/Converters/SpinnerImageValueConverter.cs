/*
 * Maps an enum value shown in a spinner to an icon drawable. The value is tested against three
 * enum types in turn: LanguagesEnum, CountriesCodeEnum and SelectorEnum. The switch that matches
 * stores a drawable resource id in _res, and that id is then loaded from the application context's
 * resources. A member not listed in its switch returns null at once, so nothing is loaded for it.
 */
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;
using Brirodor.Core.Enums;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class SpinnerImageValueConverter : MvxValueConverter<Enum, Drawable>
    {
        protected override Drawable Convert(Enum value, Type targetType, object parameter, CultureInfo culture)
        {
            var _res = 0;
            // Each language member has its own drawable; for example, LanguagesEnum.SK sets _res
            // to Resource.Drawable.it.
            if (value is LanguagesEnum)
            {
                switch((LanguagesEnum)value)
                {
                    case LanguagesEnum.EN:
                        _res = Resource.Drawable.en;
                        break;
                    case LanguagesEnum.HU:
                        _res = Resource.Drawable.de;
                        break;
                    case LanguagesEnum.SK:
						_res = Resource.Drawable.it;
                        break;
                    case LanguagesEnum.CZ:
						_res = Resource.Drawable.fr;
                        break;
                    case LanguagesEnum.HR:
						_res = Resource.Drawable.es;
                        break;
                    case LanguagesEnum.SI:
						_res = Resource.Drawable.nl;
                        break;
                    case LanguagesEnum.RO:
						_res = Resource.Drawable.pl;
						break;
                    default:
                        return null;
                      
                }
            }

            // Each country code member uses the same drawable as the language member with the same
            // name, so CountriesCodeEnum.CZ and LanguagesEnum.CZ both give Resource.Drawable.fr.
            if (value is CountriesCodeEnum)
            {
                switch ((CountriesCodeEnum)value)
                {
                    // The EN country code uses the en flag, the same one English uses.
                    case CountriesCodeEnum.EN:
						_res = Resource.Drawable.en;                        
                        break;
					case CountriesCodeEnum.HU:
						_res = Resource.Drawable.de;
						break;
					case CountriesCodeEnum.SK:
						_res = Resource.Drawable.it;
						break;
                    case CountriesCodeEnum.CZ:
						_res = Resource.Drawable.fr;
						break;
                    case CountriesCodeEnum.HR:
						_res = Resource.Drawable.es;
						break;
                    case CountriesCodeEnum.SI:
						_res = Resource.Drawable.nl;
						break;
                    case CountriesCodeEnum.RO:
						_res = Resource.Drawable.pl;
						break;
                    default:
                        return null;

                }
            }

			// ParcelShop gets the language drawable. Any selector member other than the two listed
			// gives null.
			if (value is SelectorEnum)
			{
				switch ((SelectorEnum)value)
				{
					case SelectorEnum.ParcelShop:
						_res = Resource.Drawable.language;
						break;
					case SelectorEnum.Parcellocker:
						// The parcel locker choice shows an arrow icon, not a flag.
						_res = Resource.Drawable.buttonArrowRight;
						break;
					default:
						return null;

				}
			}

            // A value can match at most one of the three type tests, so the id loaded here comes
            // from a single switch.
            return global::Android.App.Application.Context.Resources.GetDrawable(_res);
        }
    }
}
