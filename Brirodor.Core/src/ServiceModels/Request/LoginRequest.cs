/*
 * Turns credentials into the auth controller's login request. LoginHelper holds Username and
 * Password, and the LoginRequest constructor copies them into mobapp_username and mobapp_password,
 * which are serialized beside module, controller and cmd.
 */
using System;
using Brirodor.Core.Models.Bases;
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Unlike every other helper class in these files, it derives from BaseModel and raises a
	/// change notification from each setter, so listeners see each edit.
	/// </summary>
	public class LoginHelper : BaseModel
	{
		#region Private Vars
		private String _username;
		private String _password;
		#endregion

		#region Properties
		public String Username
		{
			get { return _username; }
			// The backing field is written before RaisePropertyChanged, so handlers read the new
			// value. The event fires on every set, even when the value is unchanged.
			set { _username = value; RaisePropertyChanged(() => Username); }
		}

		public String Password
		{
			get { return _password; }
			set { _password = value; RaisePropertyChanged(() => Password); }
		}
		#endregion
	}

	/// <summary>
	/// LoginRequest Class
	/// </summary>
	public class LoginRequest : BaseRequest
	{
		#region Constructors
		public LoginRequest(LoginHelper loginHelper)
		{
			// Strings are copied at construction, so assigning new values to the helper afterwards
			// leaves this request unchanged.
			this.mobapp_username = loginHelper.Username;
			this.mobapp_password = loginHelper.Password;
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
			get { return "auth"; }
		}

		/// <summary>
		/// operation
		/// </summary>
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd
		{
			get { return "login"; }
		}

		/// <summary>
		/// username
		/// </summary>
		[JsonProperty(PropertyName = "mobapp_username")]
		public String mobapp_username { get; set; }

		/// <summary>
		/// password
		/// </summary>
		[JsonProperty(PropertyName = "mobapp_password")]
		public String mobapp_password { get; set; }

		#endregion
		
		#region Additional Model Properties
		/// <summary>
		/// LoginHelper
		/// </summary>
		[JsonIgnore]
		public LoginHelper LoginHelper { get; set; }
		#endregion
	}
}
