/*
 * Service item with parcel id, status and rating, all held as strings rather than the ints
 * EveryParcelItem uses.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class ParcelItem
    {
        [DataMember(Name = "pclid")]
        public string PclId { get; set; }

        [DataMember(Name = "status")]
        public string Status { get; set; }

        [DataMember(Name = "rating")]
        public string Rating { get; set; }
    }
}
