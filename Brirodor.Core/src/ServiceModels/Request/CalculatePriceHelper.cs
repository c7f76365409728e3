/*
 * Bindable holder for the inputs of a price calculation: three dimensions, plus a country code,
 * postal code and city for both departure and arrival. CalculatePriceRequest copies the nine
 * values into its snake_case fields at construction. Every setter stores its value and then
 * notifies through BaseModel's RaisePropertyChanged.
 */
using Brirodor.Core.Models.Bases;

namespace Brirodor.Core.ServiceModels.Request
{
    public class CalculatePriceHelper : BaseModel
    {
        /// <summary>
        /// Dimensions are strings exactly as entered. Nothing here parses them, checks their range
        /// or fixes their units, so a value like "12,5" reaches the request as that same text.
        /// </summary>
        string _length;
        string _width;
        string _height;
        /// <summary>
        /// The from and to country codes are separate from BaseRequest's ctrcode. Both are sent,
        /// and these may differ from the app's saved country.
        /// </summary>
        string _fromCtrCode;
        string _fromZip;
        string _fromCity;
        string _toCtrCode;
        string _toZip;
        string _toCity;

        /// <summary>
        /// Longueur
        /// </summary>
        public string Length
        {
            get { return _length; }
            set
            {
                // Assigning an unchanged value still raises the notification, because no
                // comparison is made.
                _length = value;
                RaisePropertyChanged(() => Length);
            }
        }

        /// <summary>
        /// Largeur
        /// </summary>
        public string Width
        {
            get { return _width; }
            set
            {
                _width = value;
                RaisePropertyChanged(() => Width);
            }
        }

        /// <summary>
        /// Hauteur
        /// </summary>
        public string Height
        {
            get { return _height; }
            set
            {
                _height = value;
                RaisePropertyChanged(() => Height);
            }
        }

        /// <summary>
        /// Code pays de départ
        /// </summary>
        public string FromCtrCode
        {
            get { return _fromCtrCode; }
            set
            {
                _fromCtrCode = value;
                RaisePropertyChanged(() => FromCtrCode);
            }
        }

        /// <summary>
        /// Code postal de départ
        /// </summary>
        public string FromZip
        {
            get { return _fromZip; }
            set
            {
                // Any value is accepted, including null or empty, and it is later copied into the
                // request as it is.
                _fromZip = value;
                RaisePropertyChanged(() => FromZip);
            }
        }

        /// <summary>
        /// Ville de départ
        /// </summary>
        public string FromCity
        {
            get { return _fromCity; }
            set
            {
                _fromCity = value;
                RaisePropertyChanged(() => FromCity);
            }
        }

        /// <summary>
        /// Code pays d'arrivée
        /// </summary>
        public string ToCtrCode
        {
            get { return _toCtrCode; }
            set
            {
                _toCtrCode = value;
                RaisePropertyChanged(() => ToCtrCode);
            }
        }

        /// <summary>
        /// Code postal d'arrivée
        /// </summary>
        public string ToZip
        {
            get { return _toZip; }
            set
            {
                _toZip = value;
                RaisePropertyChanged(() => ToZip);
            }
        }

        /// <summary>
        /// Ville d'arrivée
        /// </summary>
        public string ToCity
        {
            get { return _toCity; }
            set
            {
                _toCity = value;
                RaisePropertyChanged(() => ToCity);
            }
        }
    }
}
