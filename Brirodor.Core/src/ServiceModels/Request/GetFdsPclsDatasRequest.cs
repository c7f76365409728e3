/*
 * Serializable body for the delReq controller's getParcelData command, built from a
 * GetFdsPclsDatasHelper. GetFdsAcceptScreenDatasRequest sends the same three fields under
 * showCommit, and changing this payload's shape leaves that class unchanged.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetFdsPclsDatasRequest : BaseRequest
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
                return "getParcelData";
            }
        }

        [JsonProperty(PropertyName = "pclid")]
        public string pclid { get; set; }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "fdspwd")]
        public string fdspwd { get; set; }

        /// <summary>
        /// Ignored by the serializer and never assigned here.
        /// </summary>
        [JsonIgnore]
        public GetFdsPclsDatasHelper GetFdsPclsDatasHelper { get; set; }

        /// <summary>
        /// Values are copied once at construction, so later edits to the helper don't show. A null
        /// helper throws.
        /// </summary>
        public GetFdsPclsDatasRequest(GetFdsPclsDatasHelper getFdsPclsDatasHelper)
        {
            this.pclid = getFdsPclsDatasHelper.PclId;
            this.userid = getFdsPclsDatasHelper.UserId;
            this.fdspwd = getFdsPclsDatasHelper.Fdspwd;
        }
    }
}
