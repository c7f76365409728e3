/*
 * A set of boolean flags. Unlike the inherited IsSelected, none of them raises change notification
 * when assigned.
 */
using Brirodor.Core.Models.Bases;

namespace Brirodor.Core.Models
{
    public class EditProvisionModel : BaseModel
    {
        public bool IsShippingDay { get; set; }

        public bool IsNewAddress { get; set; }

        public bool IsMapSearch { get; set; }

        public bool IsDeniedParcel { get; set; }

        public bool IsRefuseParcel { get; set; }

        public bool IsParcellocker { get; set; }
    }
}
