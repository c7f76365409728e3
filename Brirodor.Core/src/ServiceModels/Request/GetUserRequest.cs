/*
 * Builds the JSON body for a user data fetch. UserHelper carries only the id, and the
 * GetUserRequest constructor copies it into userid, which is serialized next to the fixed module,
 * controller and cmd values.
 */
using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.Models.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class UserHelper
    {
        public string UserId { get; set; }
    }

    public class GetUserRequest : BaseRequest
    {
        //Állandók, a requesthez illik
        [JsonProperty(PropertyName = "module")]
        public override string module
        {
            // The getter is get-only and returns a literal, so every GetUserRequest serializes
            // module as "glsmobapp"; callers cannot change it per instance.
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
                return "getData";
            }
        }
        
        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        /// <summary>
        /// JsonIgnore keeps the helper out of the body; the constructor reads its argument and does
        /// not assign this property.
        /// </summary>
        [JsonIgnore]
        public UserHelper UserHelper { get; set; }

        public GetUserRequest(UserHelper userHelper)
        {
            // The id is copied once, so later edits to the helper never reach userid; a null
            // helper throws NullReferenceException here.
            userid = userHelper.UserId;
        }
    }
}
