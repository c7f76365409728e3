/*
 * Handles sign-in from the login popup. It checks that username and password are filled and then
 * calls the login service. On success it saves the credentials and the returned user id into
 * Settings, opens the dashboard and publishes CloseLoginViewsMessage. A CancelMessage published
 * anywhere in the app hides the progress bar.
 */
namespace Brirodor.Core.ViewModels.PopupViewModels
{
    #region Usings

    using Cirrious.MvvmCross.ViewModels;
    using Enums;
    using Messages;
    using Models;
    using ServiceModels.Request;
    using ServiceModels.Response;
    using Services;
    using Utils;
    using ViewModels.Bases;
    using Cirrious.MvvmCross.Plugins.Messenger;

    #endregion

    public class LoginViewModel : MainViewModel
    {
        private MvxSubscriptionToken _timerToken;
        /// <summary>
        /// MvvmCross messenger subscriptions are held weakly by default. This token is kept in a
        /// field so the CancelMessage subscription stays alive as long as the view model does.
        /// </summary>
        private readonly MvxSubscriptionToken _cancelToken;

        public LoginViewModel(IViewModelParams param)
            : base(param)
        {
            this.IsUserNameError = false;
            this.IsPasswordError = false;

            this.SetLanguage(param);

            this.User = new LoginHelper();

            // Hides the progress bar on the main thread whenever a CancelMessage arrives.
            this._cancelToken = this.MessengerService.Subscribe<CancelMessage>((message) => this.InvokeOnMainThread(() => this.DialogService.HideProgressBar()));
        }

        public MvxCommand RegistrationCommand
        {
            get
            {
                return new MvxCommand(this.RegistrationExecute);
            }
        }

        private void RegistrationExecute()
        {
            this.ShowViewModel<RegistrationViewModel>();
        }

        public MvxCommand LoginCommand
        {
            get
            {
                return new MvxCommand(this.LoginExecute);
            }
        }

        /// <summary>
        /// With no connection it shows a message and stops before any field check. Both fields are
        /// always checked, so both error flags are updated in one pass.
        /// </summary>
        private void LoginExecute()
        {
            if (this.NetworkService.CheckInternet() == NetworkEnum.None)
            {
                this.InvokeOnMainThread(() => this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("NoneInternet")));
                return;
            }

            var isChecked = true;

            if (string.IsNullOrEmpty(this.User.Username))
            {
                this.IsUserNameError = true;
                isChecked = false;
            }
            else
                this.IsUserNameError = false;

            if (string.IsNullOrEmpty(this.User.Password))
            {
                this.IsPasswordError = true;
                isChecked = false;
            }
            else
                this.IsPasswordError = false;

            if (isChecked)
            {
                this.IsUserNameError = false;
                this.IsPasswordError = false;

                // The request gets its own copy of the bound username and password, so later edits
                // to User do not change it.
                var loginHelper = new LoginHelper
                    {
                        Username = this.User.Username,
                        Password = this.User.Password
                    };

                this.DialogService.ShowProgressBar(this.SharedTextSource.GetText("Loading"));
                BrirodorServiceSingleton.Instance.Service.Login(loginHelper, (b1, loginData, loginStatus) =>
                    {
                        if (b1)
                        {
                            // A success flag with no login data only hides the progress bar.
                            // Nothing is saved and no message is shown.
                            if (loginData != null)
                            {
                                this.InvokeOnMainThread(() => this.DialogService.HideProgressBar());
                                // The SaveUser object is modified and then assigned back, so the
                                // Settings setter receives the updated user, including the current
                                // language and country settings.
                                var user = Settings.SaveUser;
                                user.UserName = this.User.Username;
                                user.Password = this.User.Password;
                                user.IsRememberMe = this.IsRememberMe;
                                user.UserId = loginData.userid;
                                user.Languages = Settings.SaveLanguage;
                                user.Country = Settings.SaveCountry;
                                Settings.SaveUser = user;
                                // The dashboard is shown before CloseLoginViewsMessage is
                                // published on the main thread.
                                this.ShowViewModel<DashboardViewModel>();

                                this.InvokeOnMainThread(() =>
                                    {
                                        this.MessengerService.Publish(new CloseLoginViewsMessage(this));
                                    });
                            }
                            else
                                this.InvokeOnMainThread(() => this.DialogService.HideProgressBar());
                        }
                        else
                        {
                            // A failure status is shown only when no login data came back. The
                            // progress bar is hidden in every outcome.
                            if (!string.IsNullOrEmpty(loginStatus) && loginData == null)
                                this.InvokeOnMainThread(() => this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), loginStatus));

                            this.InvokeOnMainThread(() => this.DialogService.HideProgressBar());
                        }
                    });
            }
        }

        private LoginHelper _user;

        public LoginHelper User
        {
            get
            {
                return this._user;
            }

            set
            {
                this._user = value;
                this.RaisePropertyChanged(() => this.User);
            }
        }

        private bool _isRememberMe;

        /// <summary>
        /// Stored with the user on a successful login and not otherwise used here.
        /// </summary>
        public bool IsRememberMe
        {
            get
            {
                return this._isRememberMe;
            }

            set
            {
                this._isRememberMe = value;
                this.RaisePropertyChanged(() => this.IsRememberMe);
            }
        }
    }
}
