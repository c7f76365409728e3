/*
 * Builds the delReq controller's resetChanges request from a ResetChangesHelper, copying UserId,
 * PclId and Fdspwd into userid, pclid and fdspwd.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Carries the same PclId, UserId and Fdspwd values that the other delReq helpers in these
	/// files also carry, but has no ReqType.
	/// </summary>
	public class ResetChangesHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		public string Fdspwd { get; set; }
	}

	/// <summary>
	/// ResetChangesRequest Class
	/// </summary>
	public class ResetChangesRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// Unlike every other request class here that has a constructor, this one has no JsonIgnore
		/// helper property. The helper is therefore used only while the constructor runs.
		/// </summary>
		public ResetChangesRequest(ResetChangesHelper helper)
		{
			this.userid = helper.UserId;
			this.pclid = helper.PclId;
			this.fdspwd = helper.Fdspwd;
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
			get { return "delReq"; }
		}

		/// <summary>
		/// operation
		/// </summary>
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd
		{
			get { return "resetChanges"; }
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
		/// fdspwd
		/// </summary>
		[JsonProperty(PropertyName = "fdspwd")]
		public string fdspwd { get; set; }
		#endregion
	}
}
