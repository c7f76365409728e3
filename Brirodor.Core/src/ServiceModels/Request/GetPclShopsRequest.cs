/*
 * Body for the pclshop controller's getPclshops command, adding one pclshop_type value given at
 * construction.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    /// <summary>
    /// Request pour la récupération des points relais
    /// </summary>
    public class GetPclShopsRequest : BaseRequest
    {
        [JsonProperty(PropertyName = "module")]
        public override string module
        {
            get
            {
                return "glsmobapp";
            }
        }

        [JsonProperty(PropertyName = "controller")]
        public override string controller
        {
            get
            {
                return "pclshop";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "getPclshops";
            }
        }

        /// <summary>
        /// The only constructor takes a type, so building this request always means passing a
        /// value, even if that value is null.
        /// </summary>
        [JsonProperty(PropertyName = "pclshop_type")]
        public string pclshop_type { get; set; }

        /// <summary>
        /// The type string is stored unchanged and unchecked, so null or an empty string stays null
        /// or empty in the body.
        /// </summary>
        public GetPclShopsRequest(string type)
        {
            pclshop_type = type;
        }
    }
}
