/*
 * Carries a gift order from a bindable model into a JSON request body. SendOrderHelper holds the
 * values as properties whose setters store the value and then call the inherited
 * RaisePropertyChanged. SendOrderRequest takes a filled helper and copies every field once into
 * snake_case properties; their JsonProperty names are the wire keys. module, controller and cmd
 * are fixed overrides, so the body is always routed to glsmobapp, gift, sendOrder. Fill the helper
 * completely before building the request, because the copy is a snapshot.
 */
using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.Models.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    /// <summary>
    /// Bindable form model for one order. Only Amount is numeric; the recipient fields and both
    /// default-address flags are strings.
    /// </summary>
    public class SendOrderHelper : BaseModel
    {
        /// <summary>
        /// Backing fields start as null, or 0 for _amount. Any field that no setter touched reaches
        /// the request with that default.
        /// </summary>
        private string _userId;
        private string _giftId;
        private int _amount;
        private string _sameAsDefault;
        private string _saveToDefault;
        private string _toName;
        private string _toStreet;
        private string _toZip;
        private string _toCity;
        private string _toPhone;
        private string _note;

        public string UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                // Every setter here stores the value before raising, so a listener that reads the
                // property during the call sees the new value. There is no equality check, so
                // assigning the same value still raises.
                _userId = value;
                RaisePropertyChanged(() => UserId);
            }
        }


        public string GiftId
        {
            get
            {
                return _giftId;
            }

            set
            {
                _giftId = value;
                RaisePropertyChanged(() => GiftId);
            }
        }

        public int Amount
        {
            // An int, so an amount that was never set is copied as 0 rather than null.
            get
            {
                return _amount;
            }

            set
            {
                _amount = value;
                RaisePropertyChanged(() => Amount);
            }
        }

        public string SameAsDefault
        {
            // The flag is held as a string and passed through untouched; nothing on this side
            // parses or checks it.
            get
            {
                return _sameAsDefault;
            }

            set
            {
                _sameAsDefault = value;
                RaisePropertyChanged(() => SameAsDefault);
            }
        }

        public string SaveToDefault
        {
            get
            {
                return _saveToDefault;
            }

            set
            {
                _saveToDefault = value;
                RaisePropertyChanged(() => SaveToDefault);
            }
        }

        public string ToName
        {
            get
            {
                return _toName;
            }

            set
            {
                _toName = value;
                RaisePropertyChanged(() => ToName);
            }
        }

        public string ToStreet
        {
            get
            {
                return _toStreet;
            }

            set
            {
                _toStreet = value;
                RaisePropertyChanged(() => ToStreet);
            }
        }

        public string ToZip
        {
            get
            {
                return _toZip;
            }

            set
            {
                _toZip = value;
                RaisePropertyChanged(() => ToZip);
            }
        }

        public string ToCity
        {
            get
            {
                return _toCity;
            }

            set
            {
                _toCity = value;
                RaisePropertyChanged(() => ToCity);
            }
        }

        public string ToPhone
        {
            get
            {
                return _toPhone;
            }

            set
            {
                _toPhone = value;
                RaisePropertyChanged(() => ToPhone);
            }
        }

        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                _note = value;
                RaisePropertyChanged(() => Note);
            }
        }
    }

    /// <summary>
    /// Serializable order request whose snake_case property names mirror the JSON keys listed in
    /// the attributes.
    /// </summary>
    public class SendOrderRequest : BaseRequest
    {
        //Állandók, a requesthez illik
        [JsonProperty(PropertyName = "module")]
        public override string module
        {
            get
            {
                return "glsmobapp";
            }
        }

        [JsonProperty(PropertyName = "controller")]
        public override string controller
        {
            get
            {
                // It shares the "gift" controller with the service order request; only cmd tells
                // the two bodies apart.
                return "gift";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "sendOrder";
            }
        }
        
        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "giftid")]
        public string giftid { get; set; }

        /// <summary>
        /// Serialized as a JSON number, while every other data field is a string.
        /// </summary>
        [JsonProperty(PropertyName = "amount")]
        public int amount { get; set; }

        [JsonProperty(PropertyName = "sameasdefault")]
        public string sameasdefault { get; set; }

        [JsonProperty(PropertyName = "savetodefault")]
        public string savetodefault { get; set; }

        [JsonProperty(PropertyName = "to_name")]
        public string to_name { get; set; }

        [JsonProperty(PropertyName = "to_street")]
        public string to_street { get; set; }

        [JsonProperty(PropertyName = "to_zip")]
        public string to_zip { get; set; }

        [JsonProperty(PropertyName = "to_city")]
        public string to_city { get; set; }

        [JsonProperty(PropertyName = "to_phone")]
        public string to_phone { get; set; }
        [JsonProperty(PropertyName = "note")]
        public string note { get; set; }

        /// <summary>
        /// JsonIgnore excludes this from the body, and the constructor does not assign it.
        /// </summary>
        [JsonIgnore]
        public SendOrderHelper SendOrderHelper { get; set; }

        public SendOrderRequest(SendOrderHelper sendOrderHelper)
        {
            // Each helper field is read once here; a null helper throws NullReferenceException at
            // this first read, and later edits to the helper are not reflected.
            userid = sendOrderHelper.UserId;
            giftid = sendOrderHelper.GiftId;
            amount = sendOrderHelper.Amount;
            sameasdefault = sendOrderHelper.SameAsDefault;
            savetodefault = sendOrderHelper.SaveToDefault;
            to_name = sendOrderHelper.ToName;
            to_street = sendOrderHelper.ToStreet;
            to_zip = sendOrderHelper.ToZip;
            to_city = sendOrderHelper.ToCity;
            to_phone = sendOrderHelper.ToPhone;
            note = sendOrderHelper.Note;
        }
    }
}
