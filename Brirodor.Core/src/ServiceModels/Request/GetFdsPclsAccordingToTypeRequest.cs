/*
 * Serializable body for the delReq controller's prepareRequest command. The constructor copies
 * pclid, userid and fdspwd from the helper and turns ReqType into text. These are the same data
 * that DeleteRequest sends for deleteRequest.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetFdsPclsAccordingToTypeRequest : BaseRequest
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
                return "prepareRequest";
            }
        }

        [JsonProperty(PropertyName = "pclid")]
        public string pclid { get; set; }

        [JsonProperty(PropertyName = "userid")]
        public string userid { get; set; }

        /// <summary>
        /// Enum ToString yields the member name, or numeric text for a value with no named member,
        /// so the enum's member names are what the service receives.
        /// </summary>
        [JsonProperty(PropertyName = "reqtype")]
        public string reqtype { get; set; }

        [JsonProperty(PropertyName = "fdspwd")]
        public string fdspwd { get; set; }

        [JsonIgnore]
        public GetFdsPclsAccordingToTypeHelper GetFdsPclsAccordingToTypeHelper { get; set; }

        /// <summary>
        /// A null helper throws at the first read; the string fields pass through unchanged.
        /// </summary>
        public GetFdsPclsAccordingToTypeRequest(GetFdsPclsAccordingToTypeHelper getFdsPclsAccordingToTypeHelper)
        {
            this.pclid = getFdsPclsAccordingToTypeHelper.PclId;
            this.userid = getFdsPclsAccordingToTypeHelper.UserId;
            this.reqtype = getFdsPclsAccordingToTypeHelper.ReqType.ToString();
            this.fdspwd = getFdsPclsAccordingToTypeHelper.Fdspwd;
        }
    }
}
