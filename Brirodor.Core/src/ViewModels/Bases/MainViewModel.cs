/*
 * Serves as the base view model for the app's screens. The constructor takes its dialog,
 * messenger, text-builder and network services from one IViewModelParams object and resolves the
 * current platform from the Mvx container. SetLanguage loads the saved language's texts through
 * the builder, and a static flag makes it run once for all instances. The error strings read those
 * texts through a binder built on each access. Logout resets the saved user and the view model
 * finder, then opens the login screen. The colours and error flags are bindable values that views
 * read or set.
 */
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Helpers;
using Brirodor.Core.Messages;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Core.ViewModels.Bases
{
    public class MainViewModel : MvxViewModel
    {
        /// <summary>
        /// Static, so one value is shared by every view model; after any SetLanguage call
        /// completes, later calls on any instance skip loading even if Settings.SaveLanguage has
        /// since changed.
        /// </summary>
        protected static bool IsLoadedLanguage = false;
		/// <summary>
		/// A new binder is created on every read; its texts come from the "Shared" section of the
		/// "Brirodor" resources loaded through Builder.
		/// </summary>
		public IMvxLanguageBinder SharedTextSource => new MvxLanguageBinder(Constants.GeneralNamespace, Constants.Shared);
		private Timer timer;

		#region Services

        protected IDialogService DialogService { get; set; }

        protected IMvxMessenger MessengerService { get; set; }

        protected IMvxTextProviderBuilder Builder { get; set; }

        protected INetworkService NetworkService { get; set; }
           /// <summary>
           /// Only the constructor below assigns this; the parameterless constructor leaves it at
           /// the enum's default value.
           /// </summary>
           protected PlatformEnum CurrentPlatform { get; private set; }
        #endregion

        /// <summary>
        /// Leaves every service property null, so a view model built this way throws
        /// NullReferenceException if it calls Logout or any member that uses DialogService,
        /// MessengerService or NetworkService.
        /// </summary>
        public MainViewModel()
        {
        }

		/// <summary>
		/// viewModelParams must be non-null. The instance keeps the same service references the
		/// params object holds, so several view models built from one params object share them.
		/// </summary>
		public MainViewModel(IViewModelParams viewModelParams)
		{
            DialogService = viewModelParams.DialogService;
            MessengerService = viewModelParams.MessengerService;
            Builder = viewModelParams.Builder;
            NetworkService = viewModelParams.NetworkService;

		    // Requires an IPlatform registration in the Mvx container when the view model is
		    // built.
		    CurrentPlatform = Mvx.Resolve<IPlatform>().ActivePlatform();
		}

        protected void SetLanguage(IViewModelParams @params)
        {
            if (IsLoadedLanguage)
            {
                return;
            }

            switch (Core.Services.Settings.SaveLanguage)
            {
                case LanguagesEnum.HU:
                    @params.Builder.LoadResources("Hungarian");
                    break;
                case LanguagesEnum.EN:
                    @params.Builder.LoadResources("English");
                    break;
                case LanguagesEnum.RO:
                    @params.Builder.LoadResources("Romanian");
                    break;
                case LanguagesEnum.SK:
                    @params.Builder.LoadResources("Slovak");
                    break;
                case LanguagesEnum.CZ:
                    @params.Builder.LoadResources("Czech");
                    break;
                case LanguagesEnum.HR:
                    @params.Builder.LoadResources("Croatian");
                    break;
                case LanguagesEnum.SI:
                    @params.Builder.LoadResources("Slovenian");
                    break;

                default:
                    @params.Builder.LoadResources("English");
                    break;
            }

            // The flag is set only after LoadResources returns; if loading throws, it stays false
            // and the next call tries again.
            IsLoadedLanguage = true;
        }

		/// <summary>
		/// Forwards straight to Logout; this method shows no prompt of its own.
		/// </summary>
		public void LogoutAreYouSure()
		{
			Logout();
		}

        protected void Logout()
        {
            // The order is: saved user, finder, login screen, close message. The saved user
            // becomes an empty UserModel rather than null, so later reads of Settings.SaveUser
            // still return an object.
            Core.Services.Settings.SaveUser = new Core.Models.UserModel();
            ViewModelFinder.Instance.Clear();

            ShowViewModel<LoginViewModel>();
			// Publishes with this view model as the sender, after the login navigation has been
			// requested.
			MessengerService.Publish(new AndroidCloseViewMessage(this));
        }

	    /// <summary>
	    /// Virtual with a private setter, so only this class or an override can supply the command.
	    /// </summary>
	    public virtual MvxCommand RefreshCommand { get; private set; }

		#region Color

		/// <summary>
		/// Each read builds a new colour from red, green, blue and alpha in the 0–255 range; alpha
		/// 255 makes every colour here fully opaque.
		/// </summary>
		public MvxColor MenuBackgroundColor => new MvxColor(248, 181, 20, 255);

	    /// <summary>
	    /// The centre background and the header use the same colour value.
	    /// </summary>
	    public MvxColor MenuCenterBackgroundColor=> new MvxColor(35, 31, 32, 255);
		public MvxColor MenuHeaderColor=> new MvxColor(35, 31, 32, 255);
		public MvxColor MenuTextColor => new MvxColor(255, 255, 255, 255);
		public MvxColor MenuDashboardColor => new MvxColor(26, 30, 39, 255);
		#endregion

		#region Error

		/// <summary>
		/// Each read looks up the key again in the Shared section, so these return localised text
		/// only after SetLanguage has loaded resources into the builder.
		/// </summary>
		public string PasswordError => SharedTextSource.GetText("FillPassword");

		public string PasswordAgainError => SharedTextSource.GetText("FillPasswordAgain");

		public string EmailError => SharedTextSource.GetText("FillEmail");

		public string UsernameError => SharedTextSource.GetText("FillUsername");

		public string ConsignNameError => SharedTextSource.GetText("FillConsigName");

		public string StreetError => SharedTextSource.GetText("FillStreet");

		public string ZipCodeError => SharedTextSource.GetText("FillZipcode");

		public string CityError => SharedTextSource.GetText("FillCity");

		public string PhoneError => SharedTextSource.GetText("FillPhoneNumber");

		public string NoteError => SharedTextSource.GetText("FillNote");

		public string ParcelNumberError => SharedTextSource.GetText("FillParcelNumber");

		public string NameError => SharedTextSource.GetText("FillName");
		#endregion Error

		#region Is Error

		/// <summary>
		/// Each setter in this group raises PropertyChanged even when the new value equals the old
		/// one, so bound views refresh on every assignment.
		/// </summary>
		private bool _isNameError;
		public bool IsNameError {
			get {return _isNameError;}
			set { _isNameError = value;
				RaisePropertyChanged(() => IsNameError);}
		}

		private bool _isParcelNumberError;
		public bool IsParcelNumberError {
			get {
				return _isParcelNumberError;
			}
			set { _isParcelNumberError = value;
				RaisePropertyChanged(() => IsParcelNumberError);}
		}

		private bool _isUserNameError;
		public bool IsUserNameError {
			get { 
                return _isUserNameError; 
            }
			set { 
                _isUserNameError = value;
                RaisePropertyChanged(() => IsUserNameError);}
		}

		private bool _isPasswordError;
		public bool IsPasswordError {
			get { 
                return _isPasswordError; 
            }
			set {
                _isPasswordError = value;
                RaisePropertyChanged(() => IsPasswordError);
            }
		}

		private bool _isEmailError;
		public bool IsEmailError {
			get { 
                return _isEmailError; 
            }
			set {
                _isEmailError = value;
                RaisePropertyChanged(() => IsEmailError);
            }
		}

		private bool _isPassAgainError;
		public bool IsPassAgainError {
			get { 
                return _isPassAgainError; 
            }
			set {
                _isPassAgainError = value;
                RaisePropertyChanged(() => IsPassAgainError);
            }
		}

		private bool _isConsignNameError;
		public bool IsConsignNameError {
			get { 
                return _isConsignNameError; 
            }
			set {
                _isConsignNameError = value;
                RaisePropertyChanged(() => IsConsignNameError);
            }
		}

		private bool _isStreetError;
		public bool IsStreetError{
			get { 
                return _isStreetError; 
            }
			set {
                _isStreetError = value;
                RaisePropertyChanged(() => IsStreetError);
            }
		}

		private bool _isZipCodeError;
		public bool IsZipCodeError {
			get { 
                return _isZipCodeError; 
            }
			set {
                _isZipCodeError = value;
                RaisePropertyChanged(() => IsZipCodeError);
            }
		}

		private bool _isCityError;
		public bool IsCityError {
			get { 
                return _isCityError; 
            }
			set {
                _isCityError = value;
                RaisePropertyChanged(() => IsCityError);
            }
		}

		private bool _isPhoneError;
		public bool IsPhoneError {
			get {
                return _isPhoneError; 
            }
			set {
                _isPhoneError = value;
                RaisePropertyChanged(() => IsPhoneError);
            }
		}

		private bool _isNoteError;
		public bool IsNoteError {
			get { 
                return _isNoteError; 
            }
			set {
                _isNoteError = value;
                RaisePropertyChanged(() => IsNoteError);
            }
		}

		private bool _isToStreetError;
		public bool IsToStreetError {
			get { 
                return _isToStreetError; 
            }
			set {
                _isToStreetError = value;
                RaisePropertyChanged(() => IsToStreetError);
            }
		}

		private bool _isToZipCodeError;
		public bool IsToZipCodeError {
			get { 
                return _isToZipCodeError; 
            }
			set {
                _isToZipCodeError = value;
                RaisePropertyChanged(() => IsToZipCodeError);
            }
		}

		private bool _isToCityError;
		public bool IsToCityError {
			get { 
                return _isToCityError; 
            }
			set {
                _isToCityError = value;
                RaisePropertyChanged(() => IsToCityError);
            }
		}

		private bool _isToPhoneError;
		public bool IsToPhoneError {
			get { 
                return _isToPhoneError; 
            }
			set {
                _isToPhoneError = value;
                RaisePropertyChanged(() => IsToPhoneError);
            }
		}

		private bool _isToNameError;
		public bool IsToNameError {
			get { 
                return _isToNameError; 
            }
			set { 
                _isToNameError = value;
                RaisePropertyChanged(() => IsToNameError);
            }
		}

	    /// <summary>
	    /// Kept with the error flags but toggles refresh button visibility; it follows the same
	    /// raise-on-every-set rule.
	    /// </summary>
	    private bool _isVisibleRefreshButton;
	    public bool IsVisibleRefreshButton
	    {
	        get { return _isVisibleRefreshButton; }
	        set
	        {
	            _isVisibleRefreshButton = value;
	            RaisePropertyChanged(() => IsVisibleRefreshButton);
	        }
	    }
	    #endregion Is Error
    }
}
