/*
 * Serializable body for the delReq controller's showCommit command. It takes the same
 * GetFdsPclsDatasHelper and sends the same pclid, userid and fdspwd fields as
 * GetFdsPclsDatasRequest; only cmd differs.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetFdsAcceptScreenDatasRequest : BaseRequest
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
                return "showCommit";
            }
        }

        [JsonProperty(PropertyName = "pclid")]
        public string pclid { get; set; }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        /// <summary>
        /// Copied from the helper's Fdspwd. It is a separate JSON key from the base password field,
        /// and every body of this type carries both.
        /// </summary>
        [JsonProperty(PropertyName = "fdspwd")]
        public string fdspwd { get; set; }

        [JsonIgnore]
        public GetFdsPclsDatasHelper GetFdsPclsDatasHelper { get; set; }

        /// <summary>
        /// Values are copied once. A null helper throws, and null fields are copied as null.
        /// </summary>
        public GetFdsAcceptScreenDatasRequest(GetFdsPclsDatasHelper getFdsPclsDatasHelper)
        {
            this.pclid = getFdsPclsDatasHelper.PclId;
            this.userid = getFdsPclsDatasHelper.UserId;
            this.fdspwd = getFdsPclsDatasHelper.Fdspwd;
        }
    }
}
