/*
 * Gift entry read from the service. Every field is a string, including the point value and both
 * image fields, so any numeric use needs parsing by the caller. It derives from BaseModel to gain
 * the selectable IsSelected flag.
 */
using Brirodor.Core.Models.Bases;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class GiftItem : BaseModel
    {
        [DataMember(Name = "giftid")]
        public string GiftId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "type")]
        public string Type { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "pointValue")]
        public string PointValue { get; set; }

        [DataMember(Name = "listimg")]
        public string ListImg { get; set; }

        [DataMember(Name = "formimg")]
        public string FormImg { get; set; }
    }
}
