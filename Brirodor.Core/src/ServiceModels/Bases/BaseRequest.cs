/*
 * Base of every service request body. Subclasses fix the module, controller and cmd routing
 * strings, and the base adds fixed credentials plus a country code and a language read from
 * Services.Settings. Each getter runs when Newtonsoft.Json serializes the object, so the body
 * carries the settings in force at that moment, not those at construction.
 */
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Bases
{
    public abstract class BaseRequest
    {
        [JsonProperty(PropertyName = "module")]
        public abstract string module { get; }

        [JsonProperty(PropertyName = "controller")]
        public abstract string controller { get; }

        [JsonProperty(PropertyName = "cmd")]
        public abstract string cmd { get; }

        [JsonProperty(PropertyName = "username")]
        public string username
        {
            get
            {
                return "YOUR_SERVICE_USERNAME";
            }
        }

        [JsonProperty(PropertyName = "password")]
        public string password
        {
            get { return "YOUR_SERVICE_PASSWORD"; }
        }

        [JsonProperty(PropertyName = "ctrcode")]
        public string ctrcode
        {
            get
            {
                // Unlike lang, nothing guards this: an exception from the settings read or from
                // ToString reaches the serializer.
                return Services.Settings.SaveCountry.ToString();
            }
        }

        [JsonProperty(PropertyName = "lang")]
        public string lang
        {
            get
            {
                var language = Services.Settings.SaveLanguage;
                var code = string.Empty;
                // Any exception from ToString is swallowed, so the request still serializes, with
                // an empty lang value.
                try
                {
                    code = language.ToString();
                }
                catch (System.Exception)
                {
                }

                return code;
            }
        }
    }
}
