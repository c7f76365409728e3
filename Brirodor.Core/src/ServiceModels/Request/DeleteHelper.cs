/*
 * Input for DeleteRequest: two ids, a Fdspwd value and a request type that DeleteRequest turns
 * into text with ToString.
 */
using Brirodor.Core.Enums;

namespace Brirodor.Core.ServiceModels.Request
{
    public class DeleteHelper
    {
        public string PclId { get; set; }
        public string UserId { get; set; }
        public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
        public string Fdspwd { get; set; }
    }
}
