/*
 * Response payload with an integer pclid and the text committxt; each property name equals its
 * DataMember name.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.Response
{
    public class FdsConfirmationScreenData
    {
        [DataMember(Name = "pclid")]
        public int pclid { get; set; }
        [DataMember(Name = "committxt")]
        public string committxt { get; set; }
    }
}
