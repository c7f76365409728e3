/*
 * Builds the body for the parcel controller's getTTData command. It takes UserId and PclId from a
 * GetFdsPclsDatasHelper rather than from a helper of its own. The helper property is kept out of
 * the JSON by JsonIgnore.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// GetTtDataRequest Class
	/// </summary>
	public class GetTtDataRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// Only UserId and PclId are read from the helper. A null helper throws
		/// NullReferenceException before either value is set, and null ids are copied as null.
		/// </summary>
		public GetTtDataRequest(GetFdsPclsDatasHelper getFdsPclsDatasHelper)
		{
			this.userid = getFdsPclsDatasHelper.UserId;
			this.pclid = getFdsPclsDatasHelper.PclId;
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
			get { return "getTTData"; }
		}

		/// <summary>
		/// userid
		/// </summary>
		[JsonProperty(PropertyName = "userid")]
		public string userid { get; set; }

		/// <summary>
		/// pclid
		/// </summary>
		[JsonProperty(PropertyName = "pclid")]
		public string pclid { get; set; }

		#endregion

		#region Additional Model Properties
		/// <summary>
		/// GetFdsPclsDatasHelper
		/// </summary>
		[JsonIgnore]
		public GetFdsPclsDatasHelper GetFdsPclsDatasHelper { get; set; }
		#endregion
	}
}
