/*
 * Builds a delReq recordRequest that adds an info string to the shared pclid, userid, reqtype and
 * fdspwd properties. SaveFdsDepositLicenseHelper collects the input, and the constructor copies
 * it, converting ReqType to its member name with ToString.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Plain holder with no validation, so any Info or Fdspwd string passes straight into the
	/// request, null or empty included.
	/// </summary>
	public class SaveFdsDepositLicenseHelper
	{
		#region Properties
		public string PclId { get; set; }
		public string UserId { get; set; }
		public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
		/// <summary>
		/// Info is the only property that sets this payload apart from SaveFdsPclRefusedRequest.
		/// That class sends the same four other properties with the same controller and cmd.
		/// </summary>
		public string Info { get; set; }
		public string Fdspwd { get; set; }
		#endregion
	}

	/// <summary>
	/// SaveFdsDepositLicenseRequest Class
	/// </summary>
	public class SaveFdsDepositLicenseRequest : BaseRequest
	{
		#region Constructors
		public SaveFdsDepositLicenseRequest(SaveFdsDepositLicenseHelper saveFdsDepositLicenseHelper)
		{
			this.pclid = saveFdsDepositLicenseHelper.PclId;
			this.userid = saveFdsDepositLicenseHelper.UserId;
			// A ReqType that was never assigned is the enum's 0 value. The name of that member, or
			// "0" if no member is 0, is what gets sent.
			this.reqtype = saveFdsDepositLicenseHelper.ReqType.ToString();
			this.info = saveFdsDepositLicenseHelper.Info;
			this.fdspwd = saveFdsDepositLicenseHelper.Fdspwd;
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
			get { return "recordRequest"; }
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
		/// reqtype
		/// </summary>
		[JsonProperty(PropertyName = "reqtype")]
		public string reqtype { get; set; }

		/// <summary>
		/// info
		/// </summary>
		[JsonProperty(PropertyName = "info")]
		public string info { get; set; }

		/// <summary>
		/// fdspwd
		/// </summary>
		[JsonProperty(PropertyName = "fdspwd")]
		public string fdspwd { get; set; }
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// SaveFdsDepositLicenseHelper
		/// </summary>
		[JsonIgnore]
		public SaveFdsDepositLicenseHelper SaveFdsDepositLicenseHelper { get; set; }
		#endregion
	}
}
