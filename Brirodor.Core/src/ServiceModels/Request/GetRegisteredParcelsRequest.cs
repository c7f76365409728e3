/*
 * Builds the body for the parcel controller's getRegisteredParcels command from a
 * GetRegisteredParcelsHelper. Its UserId and Direction are copied into userid and direction, which
 * are serialized next to the fixed module, controller and cmd values.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// GetRegisteredParcelsRequest Class
	/// </summary>
	public class GetRegisteredParcelsRequest : BaseRequest
	{
		#region Constructors
		public GetRegisteredParcelsRequest(GetRegisteredParcelsHelper getRegisteredParcelsHelper)
		{
			this.userid = getRegisteredParcelsHelper.UserId;
			// direction is int? here, unlike the plain int in NewParcelRegistRequest, so this
			// request can carry no direction value at all. The helper's Direction must convert
			// implicitly to int? for this assignment to compile.
			this.direction = getRegisteredParcelsHelper.Direction;
		}
		#endregion

		#region Additional Properties
		/// <summary>
		/// app
		/// </summary>
		[JsonProperty(PropertyName = "module")]
		public override string module
		{
			get { return "glsmobapp"; }
		}

		/// <summary>
		/// controller
		/// </summary>
		[JsonProperty(PropertyName = "controller")]
		public override string controller
		{
			get { return "parcel"; }
		}

		/// <summary>
		/// operation
		/// </summary>
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd
		{
			get { return "getRegisteredParcels"; }
		}
		
		/// <summary>
		/// userid
		/// </summary>
		[JsonProperty(PropertyName = "userid")]
		public string userid { get; set; }
		
		/// <summary>
		/// direction
		/// </summary>
		[JsonProperty(PropertyName = "direction")]
		public int? direction { get; set; }
		
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// GetRegisteredParcelsHelper
		/// </summary>
		[JsonIgnore]
		public GetRegisteredParcelsHelper GetRegisteredParcelsHelper { get; set; }
		#endregion
	}
}
