/*
 * Response payload with an integer pclid and two text fields, info and agreementtxt, each read
 * under the key equal to its property name.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.Response
{
    public class FdsDepositLicenseData
    {
        [DataMember(Name = "pclid")]
        public int pclid { get; set; }
        [DataMember(Name = "info")]
        public string info { get; set; }
        [DataMember(Name = "agreementtxt")]
        public string agreementtxt { get; set; }
    }
}
