/*
 * One day's hours, held as open, midbreak and day strings. The property midBreak is mapped from
 * the lowercase key midbreak.
 */
using Brirodor.Core.Models.Bases;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class OpenTimesOfWeekItem : BaseModel
    {
        [DataMember(Name = "open")]
        public string open { get; set; }

        [DataMember(Name = "midbreak")]
        public string midBreak { get; set; }

        [DataMember(Name = "day")]
        public string day { get; set; }
    }
}
