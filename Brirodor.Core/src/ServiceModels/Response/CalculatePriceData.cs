/*
 * Response payload for a price calculation. size and price arrive as strings, girthandlength as an
 * integer, and maxvalues as a nested MaxValuesItem.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Brirodor.Core.ServiceModels.ModelItems;

namespace Brirodor.Core.ServiceModels.Response
{
    public class CalculatePriceData
    {
        [DataMember(Name = "size")]
        public string size { get; set; }
        [DataMember(Name = "price")]
        public string price { get; set; }
        [DataMember(Name = "girthandlength")]
        public int girthandlength { get; set; }
        [DataMember(Name = "maxvalues")]
        public MaxValuesItem maxvalues { get; set; }
    }
}
