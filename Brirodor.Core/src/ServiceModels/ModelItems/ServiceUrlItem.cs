/*
 * Service item pairing a country code with a url, both held as plain strings.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class ServiceUrlItem
    {
        [DataMember(Name = "ctrcode")]
        public string ctrcode { get; set; }

        [DataMember(Name = "url")]
        public string url { get; set; }
    }
}
