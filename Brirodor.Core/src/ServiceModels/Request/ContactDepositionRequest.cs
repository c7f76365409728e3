/*
 * Serializable body for the sendContactRequest command, built from a ContactDepositionHelper whose
 * two values are copied once in the constructor.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class ContactDepositionRequest : BaseRequest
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
                // An empty string is still a value, so the controller key is serialized with an
                // empty string rather than being dropped.
                return "";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "sendContactRequest";
            }
        }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "emailtxt")]
        public string emailtxt { get; set; }

        [JsonIgnore]
        public ContactDepositionHelper ContactDepositionHelper { get; set; }

        /// <summary>
        /// A null helper throws on the first read; a null UserId or EmailText is copied as null.
        /// </summary>
        public ContactDepositionRequest(ContactDepositionHelper contactDepositionHelper)
        {
            userid = contactDepositionHelper.UserId;
            emailtxt = contactDepositionHelper.EmailText;
        }
    }
}
