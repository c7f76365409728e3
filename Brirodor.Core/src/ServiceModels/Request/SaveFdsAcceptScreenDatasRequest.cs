/*
 * Builds the delReq controller's commit request. SaveFdsAcceptScreenDatasHelper gathers PclId,
 * UserId, SendEmail and Fdspwd, and the constructor copies each into the lowercase property that
 * Newtonsoft serializes under the same name.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
	public class SaveFdsAcceptScreenDatasHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		/// <summary>
		/// A bool defaults to false, so a helper whose SendEmail was never set yields sendemail
		/// false.
		/// </summary>
		public bool SendEmail { get; set; }
		public string Fdspwd { get; set; }
	}

	/// <summary>
	/// SaveFdsAcceptScreenDatasRequest Class
	/// </summary>
	public class SaveFdsAcceptScreenDatasRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException. Strings, including null ones, are copied
		/// unchanged.
		/// </summary>
		public SaveFdsAcceptScreenDatasRequest(SaveFdsAcceptScreenDatasHelper saveFdsAcceptScreenDatasHelper)
		{
			this.pclid = saveFdsAcceptScreenDatasHelper.PclId;
			this.userid = saveFdsAcceptScreenDatasHelper.UserId;
			this.sendemail = saveFdsAcceptScreenDatasHelper.SendEmail;
			this.fdspwd = saveFdsAcceptScreenDatasHelper.Fdspwd;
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
			// Uses the same controller as ResetChangesRequest and the five recordRequest types in
			// these files, but has its own cmd and no reqtype property.
			get { return "commit"; }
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
		/// sendemail
		/// </summary>
		[JsonProperty(PropertyName = "sendemail")]
		public bool sendemail { get; set; }

		/// <summary>
		/// fdspwd
		/// </summary>
		[JsonProperty(PropertyName = "fdspwd")]
		public string fdspwd { get; set; }
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// SaveFdsAcceptScreenDatasHelper
		/// </summary>
		[JsonIgnore]
		public SaveFdsAcceptScreenDatasHelper SaveFdsAcceptScreenDatasHelper { get; set; }
		#endregion
	}
}
