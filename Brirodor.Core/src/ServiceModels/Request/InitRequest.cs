/*
 * Describes the appInit command with an empty controller. It has no constructor, so it is created
 * with new InitRequest(), and it adds no payload properties beyond the three overrides.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// InitRequest Class
	/// </summary>
	public class InitRequest : BaseRequest
	{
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
			get { return ""; }
		}

		/// <summary>
		/// operation
		/// </summary>
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd
		{
			get { return "appInit"; }
		}

		#endregion

	}
}
