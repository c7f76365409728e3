/*
 * Response payload that holds the errors key as a list of ErrorItem entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Brirodor.Core.ServiceModels.ModelItems;

namespace Brirodor.Core.ServiceModels.Response
{
    public class ErrorData
    {
        [DataMember(Name = "errors")]
        public List<ErrorItem> errors { get; set; }
    }
}
