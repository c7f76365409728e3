/*
 * Serializable body for the user controller's getAddress command, carrying only the user id on top
 * of the BaseRequest fields.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    /// <summary>
    /// Fetches the user's stored address.
    /// </summary>
    public class GetAddressRequest : BaseRequest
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
                return "getAddress";
            }
        }

        [JsonProperty(PropertyName = "userid")]
        public string userid{ get; set; }
        /// <summary>
        /// Excluded from the JSON and left unset by the constructor.
        /// </summary>
        [JsonIgnore]
        public UserHelper UserHelper { get; set; }

        /// <summary>
        /// The id is copied as it is, so a null UserId stays null; a null helper throws.
        /// </summary>
        public GetAddressRequest(UserHelper userHelper)
        {
            this.userid = userHelper.UserId;
        }
    }
}
