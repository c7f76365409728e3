/*
 * Serializable body for the parcel controller's calculatePrice command. The constructor copies all
 * nine helper values once into snake_case JSON fields such as from_zip and to_ctrcode, so edits to
 * the helper afterwards don't change the request. BaseRequest adds the credentials and the saved
 * ctrcode and lang when the request is serialized.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
    public class CalculatePriceRequest : BaseRequest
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
                return "parcel";
            }
        }

        [JsonProperty(PropertyName = "cmd")]
        public override string cmd
        {
            get
            {
                return "calculatePrice";
            }
        }

        [JsonProperty(PropertyName = "length")]
        public string length { get; set; }

        [JsonProperty(PropertyName = "width")]
        public string width { get; set; }

        [JsonProperty(PropertyName = "height")]
        public string height { get; set; }

        /// <summary>
        /// Sent alongside BaseRequest's ctrcode, which comes from settings rather than from the
        /// helper, so the body carries both codes.
        /// </summary>
        [JsonProperty(PropertyName = "from_ctrcode")]
        public string from_ctrcode { get; set; }

        [JsonProperty(PropertyName = "from_zip")]
        public string from_zip { get; set; }

        [JsonProperty(PropertyName = "from_city")]
        public string from_city { get; set; }

        [JsonProperty(PropertyName = "to_ctrcode")]
        public string to_ctrcode { get; set; }

        [JsonProperty(PropertyName = "to_zip")]
        public string to_zip { get; set; }

        [JsonProperty(PropertyName = "to_city")]
        public string to_city { get; set; }

        /// <summary>
        /// Excluded from the JSON and not assigned by the constructor.
        /// </summary>
        [JsonIgnore]
        public CalculatePriceHelper CalculatePriceHelper { get; set; }

        /// <summary>
        /// A null helper throws NullReferenceException. The dimension strings pass through
        /// unparsed, so no format check happens here.
        /// </summary>
        public CalculatePriceRequest(CalculatePriceHelper calculatePriceHelper)
        {
            this.length = calculatePriceHelper.Length;
            this.width = calculatePriceHelper.Width;
            this.height = calculatePriceHelper.Height;
            this.from_ctrcode = calculatePriceHelper.FromCtrCode;
            this.from_zip = calculatePriceHelper.FromZip;
            this.from_city = calculatePriceHelper.FromCity;
            this.to_ctrcode = calculatePriceHelper.ToCtrCode;
            this.to_zip = calculatePriceHelper.ToZip;
            this.to_city = calculatePriceHelper.ToCity;
        }
    }
}
