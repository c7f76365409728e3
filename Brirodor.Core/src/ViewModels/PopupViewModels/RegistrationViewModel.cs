/*
 * Validates the four bound form fields, then registers the user through BrirodorServiceSingleton.
 * If registration succeeds, it logs in with the same name and password. A successful login stores
 * the user in Settings and opens AllowViewModel. The flow stops early when NetworkService reports
 * None. Error flags mark empty fields for the view, while sliding boxes report a rejected email,
 * mismatched passwords and server status texts. The progress bar shown before the server call is
 * hidden on each registration-callback path.
 */
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Helpers;
using Brirodor.Core.Messages;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;


namespace Brirodor.Core.ViewModels.PopupViewModels
{
    public class RegistrationViewModel : MainViewModel
    {
        private string _email;
        private string _userName;
        private string _password;
        private string _passwordAgain;

        /// <summary>
        /// All four error flags start cleared, so no field shows as faulty before the first submit.
        /// </summary>
        public RegistrationViewModel(IViewModelParams param)
            : base(param)
        {                        
            IsEmailError = false;
            IsUserNameError = false;
            IsPasswordError = false;
            IsPassAgainError = false;

        }

        /// <summary>
        /// Each read builds a new command, and each command runs CancelExecute, which closes this
        /// view model.
        /// </summary>
        public MvxCommand CancelCommand
        {
            get { return new MvxCommand(CancelExecute); }
        }

        private void CancelExecute()
        {
            Close(this);
        }

        public MvxCommand RegistrationCommand
        {
            get { return new MvxCommand(RegistrationExecute); }
        }

        /// <summary>
        /// Checks run in order: connection, each field, then password match. No check returns
        /// early, so every error flag is updated in one pass.
        /// </summary>
        private void RegistrationExecute()
        {
            // When offline, the method returns before any flag changes, and the message is posted
            // through InvokeOnMainThread.
            if (NetworkService.CheckInternet() == NetworkEnum.None)
            {
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                      SharedTextSource.GetText("NoneInternet")));
                return;
            }

            var isChecked = true;

            // A non-empty email clears its flag even if CheckEmailAddress rejects it. That
            // rejection shows up only as the WrongEmail box and isChecked set to false.
            if (!string.IsNullOrEmpty(Email))
            {
                IsEmailError = false;
                if (!CheckEmail.CheckEmailAddress(Email))
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                        SharedTextSource.GetText("WrongEmail"));
                    isChecked = false;
                }
            }
            else
            {
                IsEmailError = true;
                isChecked = false;
            }

            if (string.IsNullOrEmpty(UserName))
            {
                IsUserNameError = true;
                isChecked = false;
            }
            else
            {
                IsUserNameError = false;
            }

            if (string.IsNullOrEmpty(Password))
            {
                IsPasswordError = true;
                isChecked = false;
            }
            else
            {
                IsPasswordError = false;
            }

            if (string.IsNullOrEmpty(PasswordAgain))
            {
                IsPassAgainError = true;
                isChecked = false;
            }
            else
            {
                IsPassAgainError = false;
            }

            // Passwords are compared only when both have text, so an empty one is reported by its
            // flag alone. For example, "abc" and "abd" set no flag but show InCorrectPassword.
            if ((!string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(PasswordAgain)) && Password != PasswordAgain)
            {
                DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                    SharedTextSource.GetText("InCorrectPassword"));
                isChecked = false;
            }

            // Every check passed, so the flags are already clear; they are cleared again here.
            if (isChecked)
            {
                IsEmailError = false;
                IsUserNameError = false;
                IsPasswordError = false;
                IsPassAgainError = false;

                // PasswordAgain is sent to the service as Pwdagain.
                var registration = new RegistrationHelper
                {
                    Email = Email,
                    Password = Password,
                    Pwdagain = PasswordAgain,
                    Username = UserName
                };
                DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                BrirodorServiceSingleton.Instance.Service.Registration(registration, (b, data, regStatus) =>
                {
                    // Login follows only when b is true, data is non-null and regStatus is empty.
                    // Otherwise the progress bar is hidden, and regStatus is shown when b is true,
                    // or when regStatus is set and data is null.
                    if (b)
                    {
                        if (data != null && string.IsNullOrEmpty(regStatus))
                        {
                            var login = new LoginHelper
                            {
                                Username = UserName,
                                Password = Password
                            };
                            // The progress bar is hidden before Login is called, so no spinner
                            // shows during login.
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                            BrirodorServiceSingleton.Instance.Service.Login(login, (b1, loginData, loginStatus) =>
                            {
                                // If b1 is true but loginData is null, nothing is saved or shown.
                                if (b1)
                                {
                                    if (loginData != null)
                                    {
                                        // SaveUser is read, changed and assigned back as a whole.
                                        // IsRememberMe becomes false and UserId comes from the
                                        // login response.
                                        var user = Settings.SaveUser;
                                        user.UserName = UserName;
                                        user.Password = Password;
                                        user.Email = Email;
                                        user.IsRememberMe = false;
                                        user.UserId = loginData.userid;
                                        Settings.SaveUser = user;
                                        Settings.IsAfterRegistration = true;
                                        ShowViewModel<AllowViewModel>();
                                        // SaveWpRegText keeps the registration response message,
                                        // and these two settings are written after
                                        // ShowViewModel<AllowViewModel>() is called.
                                        Settings.SaveWpReg = true;
                                        Settings.SaveWpRegText = data.message;
                                        // On WindowsPhone the message is not shown here; it is
                                        // only stored in SaveWpRegText.
                                        if (CurrentPlatform != PlatformEnum.WindowsPhone)
                                        {
                                            InvokeOnMainThread(
                                                () =>
                                                    DialogService.ShowSlidingBox(
                                                        SharedTextSource.GetText("InformationHeader"), data.message));
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed login shows loginStatus as the message text.
                                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                  loginStatus);
                                }
                            });
                        }
                        else
                        {
                            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                       regStatus);
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                    }
                    else if (!string.IsNullOrEmpty(regStatus) && data == null)
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                            regStatus);
                        InvokeOnMainThread(() => DialogService.HideProgressBar());
                    }
                    else
                        InvokeOnMainThread(() => DialogService.HideProgressBar());

                });
            }
        }

        /// <summary>
        /// Each form property raises PropertyChanged on every set, even if the value is unchanged.
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public string PasswordAgain
        {
            get { return _passwordAgain; }
            set
            {
                _passwordAgain = value;
                RaisePropertyChanged(() => PasswordAgain);
            }
        }
    }
}
