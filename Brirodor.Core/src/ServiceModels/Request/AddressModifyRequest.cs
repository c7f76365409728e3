/*
 * Serializable body for the user controller's modifyAddress command. The constructor snapshots the
 * helper's values into lower-case JSON fields, so later edits to the helper don't reach a request
 * that is already built. Credentials, country and language come from BaseRequest at serialization
 * time.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class AddressModifyRequest : BaseRequest
    {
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
                return "user";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "modifyAddress";
            }
        }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "consigname")]
        public string consigname { get; set; }

        [JsonProperty(PropertyName = "street")]
        public string street { get; set; }

        [JsonProperty(PropertyName = "zipcode")]
        public string zipcode { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string city { get; set; }

        [JsonProperty(PropertyName = "phone")]
        public string phone { get; set; }

        [JsonProperty(PropertyName = "note")]
        public string note { get; set; }

        /// <summary>
        /// JsonIgnore keeps this out of the body, and the constructor doesn't set it.
        /// </summary>
        [JsonIgnore]
        public AddressModifyHelper AddressModifyHelper { get; set; }

        /// <summary>
        /// A null helper throws NullReferenceException on the first read; individual null values
        /// are copied through as null.
        /// </summary>
        public AddressModifyRequest(AddressModifyHelper addressModifyHelper)
        {
            this.userid = addressModifyHelper.UserId;
            this.consigname = addressModifyHelper.ConsigName;
            this.street = addressModifyHelper.Street;
            this.zipcode = addressModifyHelper.Zipcode;
            this.city = addressModifyHelper.City;
            this.phone = addressModifyHelper.Phone;
            this.note = addressModifyHelper.Note;
        }
    }
}
