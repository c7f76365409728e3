/*
 * Builds the delReq recordRequest with the fewest properties in these files.
 * SaveFdsPclRefusedHelper supplies PclId, UserId, ReqType and Fdspwd, and the constructor copies
 * them, turning ReqType into its member name.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Its four properties are exactly the set that every recordRequest helper here also has, so it
	/// adds nothing on top of them.
	/// </summary>
	public class SaveFdsPclRefusedHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
		public string Fdspwd { get; set; }
	}

	/// <summary>
	/// SaveFdsPclRefusedRequest Class
	/// </summary>
	public class SaveFdsPclRefusedRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException. Null strings are copied as null.
		/// </summary>
		public SaveFdsPclRefusedRequest(SaveFdsPclRefusedHelper saveFdsPclRefusedHelper)
		{
			this.pclid = saveFdsPclRefusedHelper.PclId;
			this.userid = saveFdsPclRefusedHelper.UserId;
			// ToString writes the member name, so renaming a ReqTypeEnum member changes the
			// reqtype text for this request and the other four recordRequest types.
			this.reqtype = saveFdsPclRefusedHelper.ReqType.ToString();
			this.fdspwd = saveFdsPclRefusedHelper.Fdspwd;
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
			// Uses the same controller and cmd as the other recordRequest types; only the body's
			// properties vary.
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
		/// fdspwd
		/// </summary>
		[JsonProperty(PropertyName = "fdspwd")]
		public string fdspwd { get; set; }
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// SaveFdsPclRefusedHelper
		/// </summary>
		[JsonIgnore]
		public SaveFdsPclRefusedHelper SaveFdsPclRefusedHelper { get; set; }
		#endregion
	}
}
