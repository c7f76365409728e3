/*
 * Serializable body for the user controller's getBalance command. It adds only the user id to the
 * BaseRequest fields.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetBalanceRequest : BaseRequest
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
                return "getBalance";
            }
        }

        [JsonProperty(PropertyName = "userid")]
        public string userid{ get; set; }
        [JsonIgnore]
        public UserHelper UserHelper { get; set; }

        public GetBalanceRequest(UserHelper userHelper)
        {
            // ToString on a string returns the same text. It throws NullReferenceException when
            // UserId is null, where GetAddressRequest would simply copy the null.
            this.userid = userHelper.UserId.ToString();
        }
    }
}
