/*
 * Carries a service order, which has a sender address, a recipient address and a pickup day, from
 * a bindable model into a JSON request body. SendServiceOrderHelper stores each value in its
 * setter and then calls the inherited RaisePropertyChanged. The SendServiceOrderRequest
 * constructor copies every helper field once into properties whose JsonProperty names are the wire
 * keys. Sender values go to from_* keys and recipient values to to_* keys, and each side has its
 * own same-as-default and save-to-default flags. module, controller and cmd are fixed overrides,
 * so the body always routes to glsmobapp, gift, sendServiceOrder.
 */
using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.Models.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    /// <summary>
    /// Bindable form model with eighteen backing fields, all strings. Unlike SendOrderHelper it has
    /// no numeric amount and adds a pickup day.
    /// </summary>
    public class SendServiceOrderHelper : BaseModel
    {
        /// <summary>
        /// Every backing field starts as null, and an untouched field is copied into the request as
        /// null.
        /// </summary>
        private string _userId;
        private string _giftId;
        /// <summary>
        /// Sender-side flag pair; the recipient side keeps its own pair below, and the constructor
        /// copies the two pairs independently.
        /// </summary>
        private string _fromSameAsDefault;
        private string _fromSaveToDefault;
        private string _fromName;
        private string _fromStreet;
        private string _fromZip;
        private string _fromCity;
        private string _fromPhone;
        private string _toSameAsDefault;
        private string _toSaveToDefault;
        private string _toName;
        private string _toStreet;
        private string _toZip;
        private string _toCity;
        private string _toPhone;
        private string _note;
        /// <summary>
        /// Held as a string, so no date format is imposed here and whatever text is set is sent as
        /// given.
        /// </summary>
        private string _pickupday;

        public string UserId
        {
            get
            {
                return _userId;
            }

            set
            {
                // The value is stored before RaisePropertyChanged runs, so a listener that reads
                // UserId during the call already sees it. There is no equality check, so an
                // unchanged value still raises; every setter in this class follows the same
                // pattern.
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

        /// <summary>
        /// Passed through unchanged like every flag here; nothing on this side interprets or
        /// validates its text.
        /// </summary>
        public string FromSameAsDefault
        {
            get
            {
                return _fromSameAsDefault;
            }

            set
            {
                _fromSameAsDefault = value;
                RaisePropertyChanged(() => FromSameAsDefault);
            }
        }

        public string FromSaveToDefault
        {
            get
            {
                return _fromSaveToDefault;
            }

            set
            {
                _fromSaveToDefault = value;
                RaisePropertyChanged(() => FromSaveToDefault);
            }
        }

        public string FromName
        {
            get
            {
                return _fromName;
            }

            set
            {
                _fromName = value;
                RaisePropertyChanged(() => FromName);
            }
        }

        public string FromStreet
        {
            get
            {
                return _fromStreet;
            }

            set
            {
                _fromStreet = value;
                RaisePropertyChanged(() => FromStreet);
            }
        }

        public string FromZip
        {
            get
            {
                return _fromZip;
            }

            set
            {
                _fromZip = value;
                RaisePropertyChanged(() => FromZip);
            }
        }

        public string FromCity
        {
            get
            {
                return _fromCity;
            }

            set
            {
                _fromCity = value;
                RaisePropertyChanged(() => FromCity);
            }
        }

        public string FromPhone
        {
            get
            {
                return _fromPhone;
            }

            set
            {
                _fromPhone = value;
                RaisePropertyChanged(() => FromPhone);
            }
        }

        public string ToSameAsDefault
        {
            get
            {
                return _toSameAsDefault;
            }

            set
            {
                _toSameAsDefault = value;
                RaisePropertyChanged(() => ToSameAsDefault);
            }
        }

        public string ToSaveToDefault
        {
            get
            {
                return _toSaveToDefault;
            }

            set
            {
                _toSaveToDefault = value;
                RaisePropertyChanged(() => ToSaveToDefault);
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

        /// <summary>
        /// This field has no counterpart in the gift order. If it is not set before the request is
        /// built, pickupday stays null.
        /// </summary>
        public string PickupDay
        {
            get
            {
                return _pickupday;
            }

            set
            {
                _pickupday = value;
                RaisePropertyChanged(() => PickupDay);
            }
        }
    }

    /// <summary>
    /// Serializable service order request. Its property names equal the JSON keys, so a key is
    /// renamed by editing the attribute string, not the C# name.
    /// </summary>
    public class SendServiceOrderRequest : BaseRequest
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
                // The controller is shared with SendOrderRequest; the cmd value below is what
                // separates the two services.
                return "gift";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "sendServiceOrder";
            }
        }
        
        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "giftid")]
        public string giftid { get; set; }

        /// <summary>
        /// The from_* block maps the sender's seven values, which are two flags and five address or
        /// contact fields, one to one onto keys.
        /// </summary>
        [JsonProperty(PropertyName = "from_sameasdefault")]
        public string from_sameasdefault { get; set; }

        [JsonProperty(PropertyName = "from_savetodefault")]
        public string from_savetodefault { get; set; }

        [JsonProperty(PropertyName = "from_name")]
        public string from_name { get; set; }

        [JsonProperty(PropertyName = "from_street")]
        public string from_street { get; set; }

        [JsonProperty(PropertyName = "from_zip")]
        public string from_zip { get; set; }

        [JsonProperty(PropertyName = "from_city")]
        public string from_city { get; set; }

        [JsonProperty(PropertyName = "from_phone")]
        public string from_phone { get; set; }

        /// <summary>
        /// The to_* block mirrors the sender block for the recipient. All these values are strings,
        /// so the compiler would not catch a from and to mix-up.
        /// </summary>
        [JsonProperty(PropertyName = "to_sameasdefault")]
        public string to_sameasdefault { get; set; }

        [JsonProperty(PropertyName = "to_savetodefault")]
        public string to_savetodefault { get; set; }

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
        /// The key is lower case like its property. The helper exposes the same value as PickupDay.
        /// </summary>
        [JsonProperty(PropertyName = "pickupday")]
        public string pickupday { get; set; }

        /// <summary>
        /// JsonIgnore excludes the helper from the body, and the constructor does not assign it.
        /// </summary>
        [JsonIgnore]
        public SendServiceOrderHelper SendServiceOrderHelper { get; set; }

        public SendServiceOrderRequest(SendServiceOrderHelper sendServiceOrderHelper)
        {
            // Copies every helper field once, so later edits to the helper are not seen. A null
            // helper throws NullReferenceException on this first read.
            userid = sendServiceOrderHelper.UserId;
            giftid = sendServiceOrderHelper.GiftId;
            // Sender fields: each From property goes to its from_ counterpart in the same order as
            // the declarations.
            from_sameasdefault = sendServiceOrderHelper.FromSameAsDefault;
            from_savetodefault = sendServiceOrderHelper.FromSaveToDefault;
            from_name = sendServiceOrderHelper.FromName;
            from_street = sendServiceOrderHelper.FromStreet;
            from_zip = sendServiceOrderHelper.FromZip;
            from_city = sendServiceOrderHelper.FromCity;
            from_phone = sendServiceOrderHelper.FromPhone;
            // Recipient fields: each To property goes to its to_ counterpart. Swapping a pair here
            // would silently exchange the two addresses.
            to_sameasdefault = sendServiceOrderHelper.ToSameAsDefault;
            to_savetodefault = sendServiceOrderHelper.ToSaveToDefault;
            to_name = sendServiceOrderHelper.ToName;
            to_street = sendServiceOrderHelper.ToStreet;
            to_zip = sendServiceOrderHelper.ToZip;
            to_city = sendServiceOrderHelper.ToCity;
            to_phone = sendServiceOrderHelper.ToPhone;
            note = sendServiceOrderHelper.Note;
            pickupday = sendServiceOrderHelper.PickupDay;
        }
    }
}
