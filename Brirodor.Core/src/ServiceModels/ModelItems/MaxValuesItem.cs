/*
 * Service item holding four integer size limits under their DataMember keys. A key absent from the
 * reply leaves its limit at zero.
 */
using Brirodor.Core.Models.Bases;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class MaxValuesItem : BaseModel
    {
        [DataMember(Name = "maxlength")]
        public int maxlength { get; set; }

        [DataMember(Name = "maxwidth")]
        public int maxwidth { get; set; }

        [DataMember(Name = "maxheight")]
        public int maxheight { get; set; }

        [DataMember(Name = "maxgirthandlength")]
        public int maxgirthandlength { get; set; }
    }
}
