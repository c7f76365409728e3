/*
 * Serializable body for the delReq controller's getParcels command. It adds only the user id taken
 * from a UserHelper.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetFdsParcelsRequest : BaseRequest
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
                return "delReq";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "getParcels";
            }
        }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        /// <summary>
        /// Kept out of the JSON and not set by the constructor, so it is null unless a caller
        /// assigns it.
        /// </summary>
        [JsonIgnore]
        public UserHelper UserHelper { get; set; }

        /// <summary>
        /// The id is copied unchanged, null included; a null helper throws NullReferenceException.
        /// </summary>
        public GetFdsParcelsRequest(UserHelper userHelper)
        {
            this.userid = userHelper.UserId;
        }
    }
}
