/*
 * Service item pairing a name with a message, both plain strings.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class ErrorItem
    {
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "message")]
        public string message { get; set; }
    }
}
