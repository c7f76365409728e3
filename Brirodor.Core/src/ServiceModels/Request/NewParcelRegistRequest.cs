/*
 * Builds the body for the parcel controller's registerNewParcel command. NewParcelRegistHelper
 * carries PclId, UserId and Direction, and the constructor copies them one to one into pclid,
 * userid and direction for serialization.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Plain data holder with no validation. Its values are read once, by the
	/// NewParcelRegistRequest constructor.
	/// </summary>
	public class NewParcelRegistHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		/// <summary>
		/// A helper created without setting Direction holds 0, and that 0 is sent, because
		/// direction is a non-nullable int in this request.
		/// </summary>
		public int Direction { get; set; }
	}

	/// <summary>
	/// NewParcelRegistRequest Class
	/// </summary>
	public class NewParcelRegistRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException. Null PclId or UserId values pass through
		/// unchanged.
		/// </summary>
		public NewParcelRegistRequest(NewParcelRegistHelper newParcelRegistHelper)
		{
			this.pclid = newParcelRegistHelper.PclId;
			this.userid = newParcelRegistHelper.UserId;
			this.direction = newParcelRegistHelper.Direction;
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
			get { return "registerNewParcel"; }
		}

		/// <summary>
		/// pclid
		/// </summary>
		[JsonProperty(PropertyName = "pclid")]
		public string pclid { get; set; }

		/// <summary>
		/// userid
		/// </summary>
		[JsonProperty(PropertyName = "userid")]
		public string userid { get; set; }

		/// <summary>
		/// direction
		/// </summary>
		[JsonProperty(PropertyName = "direction")]
		public int direction { get; set; }
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// NewParcelRegistHelper
		/// </summary>
		[JsonIgnore]
		public NewParcelRegistHelper NewParcelRegistHelper { get; set; }
		#endregion
	}
}
