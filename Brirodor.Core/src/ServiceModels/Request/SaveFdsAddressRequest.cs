/*
 * Builds a delReq recordRequest that carries an address. SaveFdsAddressHelper holds typed input,
 * and the constructor copies it into string properties. ReqType and CtrCode are turned into text
 * with ToString, while every other value is copied as is.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// An enum property left unset holds the value 0. ToString turns that into the name of the
	/// member defined as 0, or into "0" if there is none.
	/// </summary>
	public class SaveFdsAddressHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
		public CountriesCodeEnum CtrCode { get; set; }
		public string ZipCode { get; set; }
		public string City { get; set; }
		public string Street { get; set; }
		public string AltConsigneeName { get; set; }
		public string InfoTel { get; set; }
		public string InfoMail { get; set; }
		public string Fdspwd { get; set; }
	}

	/// <summary>
	/// SaveFdsAddressRequest Class
	/// </summary>
	public class SaveFdsAddressRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException at the first assignment, before any property
		/// is set.
		/// </summary>
		public SaveFdsAddressRequest(SaveFdsAddressHelper saveFdsAddressHelper)
		{
			this.pclid = saveFdsAddressHelper.PclId;
			this.userid = saveFdsAddressHelper.UserId;
			// ToString sends the enum member's name, not its numeric value, so renaming a
			// ReqTypeEnum member changes the reqtype text.
			this.reqtype = saveFdsAddressHelper.ReqType.ToString();
			// Uses the same conversion, so renaming a CountriesCodeEnum member changes the text
			// sent in ctrcode.
			this.ctrcode = saveFdsAddressHelper.CtrCode.ToString();
			this.zipcode = saveFdsAddressHelper.ZipCode;
			this.city = saveFdsAddressHelper.City;
			this.street = saveFdsAddressHelper.Street;
			// altconsigneename, infotel and infomail are copied unchanged, so empty or null
			// contact values reach the body as given.
			this.altconsigneename = saveFdsAddressHelper.AltConsigneeName;
			this.infotel = saveFdsAddressHelper.InfoTel;
			this.infomail = saveFdsAddressHelper.InfoMail;
			this.fdspwd = saveFdsAddressHelper.Fdspwd;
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
		/// ctrcode
		/// </summary>
		[JsonProperty(PropertyName = "ctrcode")]
		public string ctrcode { get; set; }

		/// <summary>
		/// zipcode
		/// </summary>
		[JsonProperty(PropertyName = "zipcode")]
		public string zipcode { get; set; }

		/// <summary>
		/// city
		/// </summary>
		[JsonProperty(PropertyName = "city")]
		public string city { get; set; }

		/// <summary>
		/// street
		/// </summary>
		[JsonProperty(PropertyName = "street")]
		public string street { get; set; }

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
		/// SaveFdsAddressHelper
		/// </summary>
		[JsonIgnore]
		public SaveFdsAddressHelper SaveFdsAddressHelper { get; set; }
		#endregion
	}
}
