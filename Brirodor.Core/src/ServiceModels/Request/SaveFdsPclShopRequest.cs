/*
 * Builds a delReq recordRequest that carries a PclShopId and contact details. SaveFdsPclShopHelper
 * gathers the input, and the constructor copies each value into the matching lowercase property.
 * Only ReqType is converted, via ToString, from an enum to its member name. The properties then
 * serialize under their JsonProperty names alongside module, controller and cmd.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Shares AltConsigneeName, InfoTel and InfoMail with SaveFdsAddressHelper, but takes a
	/// PclShopId in place of the country, zip code, city and street values.
	/// </summary>
	public class SaveFdsPclShopHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
		/// <summary>
		/// PclShopId is a string copied unchanged, so no format is checked before it is sent.
		/// </summary>
		public string PclShopId { get; set; }
		public string AltConsigneeName { get; set; }
		public string InfoTel { get; set; }
		public string InfoMail { get; set; }
		public string Fdspwd { get; set; }
	}

	/// <summary>
	/// SaveFdsPclShopRequest Class
	/// </summary>
	public class SaveFdsPclShopRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException at the first assignment. Every string, null
		/// or empty, is copied as given.
		/// </summary>
		public SaveFdsPclShopRequest(SaveFdsPclShopHelper saveFdsPclShopHelper)
		{
			this.pclid = saveFdsPclShopHelper.PclId;
			this.userid = saveFdsPclShopHelper.UserId;
			// Only ReqType changes form here, so renaming one of its members changes the text sent
			// in reqtype.
			this.reqtype = saveFdsPclShopHelper.ReqType.ToString();
			this.pclshopid = saveFdsPclShopHelper.PclShopId;
			this.altconsigneename = saveFdsPclShopHelper.AltConsigneeName;
			this.infotel = saveFdsPclShopHelper.InfoTel;
			this.infomail = saveFdsPclShopHelper.InfoMail;
			this.fdspwd = saveFdsPclShopHelper.Fdspwd;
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
			// Uses the same controller and cmd as the other four recordRequest types; the extra
			// properties in the body are what vary.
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
		/// pclshopid
		/// </summary>
		[JsonProperty(PropertyName = "pclshopid")]
		public string pclshopid { get; set; }

		/// <summary>
		/// altconsigneename
		/// </summary>
		[JsonProperty(PropertyName = "altconsigneename")]
		public string altconsigneename { get; set; }

		/// <summary>
		/// infotel
		/// </summary>
		[JsonProperty(PropertyName = "infotel")]
		public string infotel { get; set; }

		/// <summary>
		/// infomail
		/// </summary>
		[JsonProperty(PropertyName = "infomail")]
		public string infomail { get; set; }

		/// <summary>
		/// fdspwd
		/// </summary>
		[JsonProperty(PropertyName = "fdspwd")]
		public string fdspwd { get; set; }
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// SaveFdsPclShopHelper
		/// </summary>
		[JsonIgnore]
		public SaveFdsPclShopHelper SaveFdsPclShopHelper { get; set; }
		#endregion
	}
}
