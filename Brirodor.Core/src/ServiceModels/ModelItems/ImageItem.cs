/*
 * Service item pairing a name with a file value, both held as strings.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class ImageItem
    {
        [DataMember(Name = "name")]
        public string name { get; set; }

        [DataMember(Name = "file")]
        public string file { get; set; }
    }
}
