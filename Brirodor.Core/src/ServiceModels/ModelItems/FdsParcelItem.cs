/*
 * Service item pairing a parcel id and a user id, both held as strings.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class FdsParcelItem
    {
        [DataMember(Name = "pclid")]
        public string PclId { get; set; }

        [DataMember(Name = "userid")]
        public string UserId { get; set; }
    }
}
