/*
 * Service item with one int pl_allowed; PclShopItem holds it as a string.
 */
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class MessageItem
    {
        [DataMember(Name = "pl_allowed")]
        public int pl_allowed { get; set; }
    }
}
