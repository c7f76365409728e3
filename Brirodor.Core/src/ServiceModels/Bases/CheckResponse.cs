/*
 * Reply shape with only the status, errorcode and errordesc fields of BaseResponse<T>, for replies
 * read without a data payload.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.Bases
{
    public class CheckResponse
    {
        [DataMember(Name = "status")]
        public string status { get; set; }
        [DataMember(Name = "errorcode")]
        public string errorcode { get; set; }
        [DataMember(Name = "errordesc")]
        public string errordesc { get; set; }
    }
}
