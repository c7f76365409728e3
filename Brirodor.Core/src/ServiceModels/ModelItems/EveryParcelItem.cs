/*
 * Service item holding parcel id, direction, status and rating as ints. ParcelItem holds the same
 * keys as strings.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class EveryParcelItem
    {
        [DataMember(Name = "pclid")]
        public int PclId { get; set; }

        [DataMember(Name = "direction")]
        public int Direction { get; set; }

        [DataMember(Name = "status")]
        public int Status { get; set; }

        [DataMember(Name = "rating")]
        public int Rating { get; set; }
    }
}
