/*
 * Body for the pclshop controller's isParcelLockerAllowed command. It has no fields of its own, so
 * the payload is only the BaseRequest routing, credentials, saved country and language.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class GetParcellockerAllowedRequest : BaseRequest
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
                return "isParcelLockerAllowed";
            }
        }
    }
}
