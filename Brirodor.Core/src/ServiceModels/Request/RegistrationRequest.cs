/*
 * Builds the auth controller's saveRegistration request. RegistrationHelper collects Email,
 * Username, Password and Pwdagain, and the constructor maps them to email, mobapp_username,
 * mobapp_password and mobapp_pwdagain. The username and password keys are the same ones
 * LoginRequest uses.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
namespace Brirodor.Core.ServiceModels.Request
{
	/// <summary>
	/// Holds the values as given. Unlike LoginHelper, it raises no change notifications.
	/// </summary>
	public class RegistrationHelper
	{
		#region Properties
		public string Email { get; set; }
		public string Username { get; set; }
		public string Password { get; set; }
		/// <summary>
		/// Password and Pwdagain are kept separately and both sent as given. This class does not
		/// compare them, so a mismatch still produces a request.
		/// </summary>
		public string Pwdagain { get; set; }
		#endregion
	}

	/// <summary>
	/// RegistrationRequest Class
	/// </summary>
	public class RegistrationRequest : BaseRequest
	{
		#region Constructors
		/// <summary>
		/// A null helper throws NullReferenceException. Each string is copied as is, including null
		/// or empty values.
		/// </summary>
		public RegistrationRequest(RegistrationHelper registrationHelper)
		{
			this.email = registrationHelper.Email;
			this.mobapp_username = registrationHelper.Username;
			this.mobapp_password = registrationHelper.Password;
			this.mobapp_pwdagain = registrationHelper.Pwdagain;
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
			get { return "saveRegistration"; }
		}

		/// <summary>
		/// email
		/// </summary>
		[JsonProperty(PropertyName = "email")]
		public string email { get; set; }

		/// <summary>
		/// username
		/// </summary>
		[JsonProperty(PropertyName = "mobapp_username")]
		public string mobapp_username { get; set; }

		/// <summary>
		/// password
		/// </summary>
		[JsonProperty(PropertyName = "mobapp_password")]
		public string mobapp_password { get; set; }

		/// <summary>
		/// repeated password
		/// </summary>
		[JsonProperty(PropertyName = "mobapp_pwdagain")]
		public string mobapp_pwdagain { get; set; }

		#endregion

		#region Additional Model Properties
		/// <summary>
		/// RegistrationHelper
		/// </summary>
		[JsonIgnore]
		public RegistrationHelper RegistrationHelper { get; set; }
		#endregion
	}
}
