/*
 * Builds a delReq recordRequest for a delivery date. SaveFdsDateHelper supplies PclId, UserId,
 * ReqType, DeliveryDate, LateDelivery and Fdspwd, and the constructor copies them. Only ReqType is
 * converted, from an enum to its member name.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
	public class SaveFdsDateHelper
	{
		public string PclId { get; set; }
		public string UserId { get; set; }
		public Enums.ServiceEnum.ReqTypeEnum ReqType { get; set; }
		/// <summary>
		/// DeliveryDate is a string that neither class parses or formats, so the text is sent
		/// exactly as the caller wrote it.
		/// </summary>
		public string DeliveryDate { get; set; }
		/// <summary>
		/// If it is never set it is false, and false is what latedelivery then carries.
		/// </summary>
		public bool LateDelivery { get; set; }
		public string Fdspwd { get; set; }
	}

	/// <summary>
	/// SaveFdsDateRequest Class
	/// </summary>
	public class SaveFdsDateRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException at the first assignment.
		/// </summary>
		public SaveFdsDateRequest(SaveFdsDateHelper saveFdsDateHelper)
		{
			this.pclid = saveFdsDateHelper.PclId;
			this.userid = saveFdsDateHelper.UserId;
			// ToString gives the ReqTypeEnum member name, so the reqtype text depends on the
			// enum's member names, as in the other recordRequest types.
			this.reqtype = saveFdsDateHelper.ReqType.ToString();
			this.deliverydate = saveFdsDateHelper.DeliveryDate;
			this.latedelivery = saveFdsDateHelper.LateDelivery;
			this.fdspwd = saveFdsDateHelper.Fdspwd;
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
			// Shares its controller and cmd with four other request types here. Only reqtype and
			// the extra properties differ between them.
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
		/// deliverydate
		/// </summary>
		[JsonProperty(PropertyName = "deliverydate")]
		public string deliverydate { get; set; }

		/// <summary>
		/// latedelivery
		/// </summary>
		[JsonProperty(PropertyName = "latedelivery")]
		public bool latedelivery { get; set; }

		/// <summary>
		/// fdspwd
		/// </summary>
		[JsonProperty(PropertyName = "fdspwd")]
		public string fdspwd { get; set; }
		#endregion

		#region Additional Model Properties
		/// <summary>
		/// SaveFdsDateHelper
		/// </summary>
		[JsonIgnore]
		public SaveFdsDateHelper SaveFdsDateHelper { get; set; }
		#endregion
	}
}
