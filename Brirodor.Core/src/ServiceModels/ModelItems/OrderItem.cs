/*
 * Order entry from the service with id, type, name, delivery address and amount. DeliveryDate is
 * nullable, so an order without a date keeps null rather than DateTime.MinValue. None of the
 * properties raises change notification.
 */
using Brirodor.Core.Models.Bases;
using System;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class OrderItem : BaseModel
    {
        [DataMember(Name = "orderid")]
        public int OrderId { get; set; }

        [DataMember(Name = "ordertype")]
        public string OrderType { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "deliverydate")]
        public DateTime? DeliveryDate { get; set; }

        [DataMember(Name = "deliveryaddress")]
        public string DeliveryAddress { get; set; }

        [DataMember(Name = "amount")]
        public int Amount { get; set; }
    }
}
