/*
 * Opening hours held by PclShopItem.opentimes, with one OpenTimesOfWeekItem per day from monday to
 * sunday under matching keys. Unlike the shop's own fields, these are plain auto-properties, so
 * replacing a day raises no change notification. A day missing from the reply stays null.
 */
using Brirodor.Core.Models.Bases;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class OpenTimesItem : BaseModel
    {
        [DataMember(Name = "monday")]
        public OpenTimesOfWeekItem monday { get; set; }

        [DataMember(Name = "tuesday")]
        public OpenTimesOfWeekItem tuesday { get; set; }

        [DataMember(Name = "wednesday")]
        public OpenTimesOfWeekItem wednesday { get; set; }

        [DataMember(Name = "thursday")]
        public OpenTimesOfWeekItem thursday { get; set; }

        [DataMember(Name = "friday")]
        public OpenTimesOfWeekItem friday { get; set; }

        [DataMember(Name = "saturday")]
        public OpenTimesOfWeekItem saturday { get; set; }

        [DataMember(Name = "sunday")]
        public OpenTimesOfWeekItem sunday { get; set; }
    }
}
