/*
 * Response payload with an integer pclid, deliverydate as a string, allowed_dates as a list of
 * strings, and latedelivery_allowed held as an int rather than a bool.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.Response
{
    public class FdsDateData
    {
        [DataMember(Name = "pclid")]
        public int pclid { get; set; }
        [DataMember(Name = "deliverydate")]
        public string deliverydate { get; set; }
        [DataMember(Name = "allowed_dates")]
        public List<string> allowed_dates { get; set; }
        [DataMember(Name = "latedelivery_allowed")]
        public int latedelivery_allowed { get; set; }
    }
}
