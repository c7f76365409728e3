/*
 * Response payload that holds the parcels key as a list of EveryParcelItem entries; each property
 * name equals its key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Brirodor.Core.ServiceModels.ModelItems;

namespace Brirodor.Core.ServiceModels.Response
{
    public class EveryParcelData
    {
        [DataMember(Name = "parcels")]
        public List<EveryParcelItem> parcels { get; set; }
    }
}
