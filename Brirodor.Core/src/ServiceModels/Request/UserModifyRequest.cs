/*
 * Builds the JSON body for changing a user's email and password. UserModifyHelper is a plain
 * holder with auto-properties and no change notification. The UserModifyRequest constructor copies
 * its four values into fields serialized as userid, email, mobapp_password and mobapp_pwdagain,
 * next to fixed routing to glsmobapp, user, modifyData.
 */
using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.Models.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class UserModifyHelper
    {
        public string UserId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Sent as its own value. Nothing in this type compares it with Password.
        /// </summary>
        public string PwdAgain { get; set; }
    }

    public class UserModifyRequest : BaseRequest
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
                return "user";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "modifyData";
            }
        }
        
        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string email { get; set; }

        /// <summary>
        /// The wire key has a mobapp_ prefix that the helper's Password name does not have, so a
        /// rename must edit the attribute string.
        /// </summary>
        [JsonProperty(PropertyName = "mobapp_password")]
        public string mobapp_password { get; set; }

        [JsonProperty(PropertyName = "mobapp_pwdagain")]
        public string mobapp_pwdagain { get; set; }

        [JsonIgnore]
        public UserModifyHelper UserModifyHelper { get; set; }

        public UserModifyRequest(UserModifyHelper userModifyHelper)
        {
            // The four values are copied once. A null helper throws NullReferenceException here,
            // and the helper-typed property above stays unassigned and is excluded by JsonIgnore.
            userid = userModifyHelper.UserId;
            email = userModifyHelper.Email;
            mobapp_password = userModifyHelper.Password;
            mobapp_pwdagain = userModifyHelper.PwdAgain;
        }
    }
}
