/*
 * Serializable body for the delReq controller's deleteRequest command. The constructor copies a
 * DeleteHelper's values and turns the ReqType enum into text.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class DeleteRequest : BaseRequest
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
                return "deleteRequest";
            }
        }

        [JsonProperty(PropertyName = "pclid")]
        public string pclid { get; set; }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        [JsonProperty(PropertyName = "fdspwd")]
        public string fdspwd { get; set; }

        /// <summary>
        /// Holds the enum's ToString result: the member name for a defined value, or its digits for
        /// a value with no named member.
        /// </summary>
        [JsonProperty(PropertyName = "reqtype")]
        public string reqtype { get; set; }

        /// <summary>
        /// No reference to the helper is kept, only its copied values. A null helper throws
        /// NullReferenceException.
        /// </summary>
        public DeleteRequest(DeleteHelper helper)
        {
            this.pclid = helper.PclId;
            this.userid = helper.UserId;
            this.fdspwd = helper.Fdspwd;
            this.reqtype = helper.ReqType.ToString();
        }
    }
}
