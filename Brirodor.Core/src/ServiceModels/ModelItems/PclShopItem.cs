/*
 * Parcel shop record read from the service and bound in views. The display fields (name, country
 * code, zip, city, address and opening times) are backed by private fields and raise
 * PropertyChanged on every assignment. The id and coordinates are plain auto-properties.
 * IsVisibleDetails has no DataMember name.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.Models.Bases;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class PclShopItem : BaseModel
    {
        #region private members

        private string _name;
        private CountriesCodeEnum _ctrCode;
        private string _zipCode;
        private string _city;
        private string _address;
        private OpenTimesItem _openTimes;

        [JsonIgnore]
        private bool _isVisibleDetails;

        #endregion

        #region data members

        [DataMember(Name = "pclshopid")]
        public string pclshopid { get; set; }

        /// <summary>
        /// geolat and geolng arrive as strings, so any numeric use needs parsing by the caller.
        /// </summary>
        [DataMember(Name = "geolat")]
        public string geolat { get; set; }

        [DataMember(Name = "geolng")]
        public string geolng { get; set; }

        [DataMember(Name = "name")]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// CtrCode is typed as CountriesCodeEnum, whereas ServiceUrlItem keeps ctrcode as a plain
        /// string.
        /// </summary>
        [DataMember(Name = "ctrcode")]
        public CountriesCodeEnum CtrCode
        {
            get { return _ctrCode; }
            set
            {
                _ctrCode = value;
                RaisePropertyChanged(() => CtrCode);
            }
        }

        [DataMember(Name = "zipcode")]
        public string ZipCode
        {
            get { return _zipCode; }
            set
            {
                _zipCode = value;
                RaisePropertyChanged(() => ZipCode);
            }
        }

        [DataMember(Name = "city")]
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        [DataMember(Name = "address")]
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }

        /// <summary>
        /// Replacing opentimes raises a notification, but edits inside its days do not, because
        /// OpenTimesItem uses plain auto-properties.
        /// </summary>
        [DataMember(Name = "opentimes")]
        public OpenTimesItem opentimes
        {
            get { return _openTimes; }
            set
            {
                _openTimes = value;
                RaisePropertyChanged(() => opentimes);
            }
        }

        /// <summary>
        /// Unlike the other public properties, this one has no DataMember attribute; it raises
        /// change notification on each set.
        /// </summary>
        public bool IsVisibleDetails
        {
            get { return _isVisibleDetails; }
            set
            {
                _isVisibleDetails = value;
                RaisePropertyChanged(() => IsVisibleDetails);
            }
        }

        #region plshops

        /// <summary>
        /// pl_allowed is a string here, while MessageItem holds the same key as an int.
        /// </summary>
        [DataMember(Name = "pl_allowed")]
        public string pl_allowed { get; set; }

        #endregion

        #endregion
    }
}
