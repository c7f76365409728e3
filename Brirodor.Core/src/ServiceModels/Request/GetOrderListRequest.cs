using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// GetOrderListRequest Class
	/// </summary>
	public class GetOrderListRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// GetOrderListRequest
		/// </summary>
		/// <param name="userHelper"></param>
		public GetOrderListRequest(UserHelper userHelper)
		{
			// Only the user id is taken from the helper; the order list is requested from the gift
			// controller.
			this.userid = userHelper.UserId;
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
			get { return "gift"; }
		}

		/// <summary>
		/// operation
		/// </summary>
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd
		{
			// The cmd must match the server name "getOrderList" exactly, including case.
			get { return "getOrderList"; }
		}

		/// <summary>
		/// userid
		/// </summary>
		[JsonProperty(PropertyName = "userid")]
		public string userid { get; set; }

		#endregion

		#region Additional Model Properties
		/// <summary>
		/// UserHelper
		/// </summary>
		[JsonIgnore]
		public UserHelper UserHelper { get; set; }
		#endregion
	}
}
