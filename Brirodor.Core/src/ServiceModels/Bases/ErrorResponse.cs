/*
 * Generic envelope for a service reply: status, error code and description as strings, plus a
 * payload of T. T must be a class with a parameterless constructor.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.Bases
{
    public class ErrorResponse<T> where T : class, new()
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
