/*
 * Generic reply envelope: the status and error fields plus a typed data payload. T must be a
 * reference type with a public parameterless constructor, and each DataMember name equals its
 * property name.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.Bases
{
    public class BaseResponse<T> where T : class,new()
    {
        [DataMember(Name = "status")]
        public string status { get; set; }
        [DataMember(Name = "errorcode")]
        public string errorcode { get; set; }
        [DataMember(Name = "errordesc")]
        public string errordesc { get; set; }
        [DataMember(Name = "data")]
        public T data { get; set; }
    }
}
