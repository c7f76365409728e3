/*
 * Builds the JSON body for a parcel rating call. Three fixed routing values select the module,
 * controller and command, and four payload fields come from a RateParcelHelper. The constructor
 * copies the helper's values once, so later changes to the helper do not reach the request. The
 * RateParcelHelper property is left out of serialization and is not set by the constructor.
 */
using Newtonsoft.Json;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Exceptions;

using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.Json;

using Brirodor.Core.Enums;

using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.ServiceModels.ModelItems;


namespace Brirodor.Core.ServiceModels.Request
{
	//##########################################################################
	public class RateParcelRequest : BaseRequest
	{
		//----------------------------------------------------------------------
		private const string m_moduleName = "glsmobapp";
		/// <summary>
		/// These overrides of BaseRequest's routing members return constants, so every instance
		/// gives the same module, controller and cmd values.
		/// </summary>
		[JsonProperty(PropertyName = "module")]
		public override string module { get { return m_moduleName; } }

		//----------------------------------------------------------------------
		private const string m_controllerName = "parcel";
		[JsonProperty(PropertyName = "controller")]
		public override string controller { get { return m_controllerName; } }

		//----------------------------------------------------------------------
		private const string m_command = "rateParcel";
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd { get { return m_command; } }

		//----------------------------------------------------------------------
		[JsonProperty(PropertyName = "userid")]
		public string userid { get; set; }

		//----------------------------------------------------------------------
		[JsonProperty(PropertyName = "pclid")]
		public string pclid { get; set; }

		//----------------------------------------------------------------------
		[JsonProperty(PropertyName = "direction")]
		public string direction { get; set; }

		//----------------------------------------------------------------------
		[JsonProperty(PropertyName = "rating")]
		public string rating { get; set; }

		//----------------------------------------------------------------------
		[JsonIgnore]
		public RateParcelHelper RateParcelHelper { set; get; }
		
		//----------------------------------------------------------------------
		public RateParcelRequest(RateParcelHelper rateParcelHelper)
		{
			// Values are copied unchanged, including nulls, and none is checked; a null helper
			// throws a NullReferenceException here.
			userid = rateParcelHelper.UserId;
			pclid = rateParcelHelper.PclId;
			direction = rateParcelHelper.Direction;
			rating = rateParcelHelper.Rating;
		}
	}

	//##########################################################################
}
