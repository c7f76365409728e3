/*
 * Input for GetFdsPclsAccordingToTypeRequest, with the same four members as DeleteHelper; its
 * ReqType is sent as text.
 */
using Brirodor.Core.Enums;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetFdsPclsAccordingToTypeHelper
    {
        public string PclId { get; set; }
        public string UserId { get; set; }
        public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
        public string Fdspwd { get; set; }
    }
}
