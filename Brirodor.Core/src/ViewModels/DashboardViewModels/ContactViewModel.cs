/*
 * Lets the signed-in user send a free-text message to the service. SendCommand checks connectivity
 * and requires EmailText to be non-empty, flagging a failure through IsEmailTextError. It then
 * posts the text with the saved user id. The result is shown in a sliding box on the main thread:
 * the response's message on success, or the status text on a failure where no data came back. The
 * progress bar shown before the call is hidden in every callback branch.
 */
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using System;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class ContactViewModel : MainViewModel
    {
        public ContactViewModel(IViewModelParams param)
            : base(param)
        {

            // Starts with no error, so the prompt stays hidden until the first send attempt.
            IsEmailTextError = false;
        }

        #region Command  allow send action
        public MvxCommand SendCommand
        {
            get
            {
                // A new MvxCommand is created on every read, and it has no CanExecute check.
                return new MvxCommand(SendExecute);
            }
        }

        void SendExecute()
        {
            // Without a connection only the NoneInternet message is shown, and EmailText is not
            // validated.
            if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
            {
                var isChecked = true;

                // Null and empty text both fail, while whitespace-only text passes.
                if (string.IsNullOrEmpty(EmailText))
                {
                    IsEmailTextError = true;
                    isChecked = false;
                }
                else 
                {
                    IsEmailTextError = false;
                }

                if (isChecked)
                {
                    var contactDeposition = new ContactDepositionHelper
                    {
                        UserId = Brirodor.Core.Services.Settings.SaveUser.UserId,
                        EmailText = EmailText    
                    };

                    DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                    // The callback arguments are a success flag, the response and a status text.
                    BrirodorServiceSingleton.Instance.Service.SendContactDeposition(contactDeposition, (b, data, sendStatus) =>
                    {
                        if (b)
                        {
                            if (data != null)
                            {
                                InvokeOnMainThread(() =>
                                {
                                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message);
                                });
                            }

                            InvokeOnMainThread(() =>
                            {
                                DialogService.HideProgressBar();
                            });
                            // Returning here keeps the failure branch below from running after a
                            // success.
                            return;
                        }

                        // A failure with an empty status text, or with data present, shows nothing
                        // and only hides the progress bar.
                        if (String.IsNullOrEmpty(sendStatus) == false && data == null)
                        {
                            InvokeOnMainThread(() =>
                            {
                                DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), sendStatus);
                            });
                        }

                        InvokeOnMainThread(() =>
                        {
                            DialogService.HideProgressBar();
                        });

                    });
                }
            }
            else
            {
                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet"));
                });

            }

        }

        #endregion Command  allow send action

        #region Property
        string _emailText;
        public string EmailText
        {
            get
            {
                return _emailText;
            }
            set
            {
                _emailText = value;
                RaisePropertyChanged(() => EmailText);
            }
        }

        bool _isEmailTextError;
        public bool IsEmailTextError
        {
            get
            {
                return _isEmailTextError;
            }
            set
            {
                _isEmailTextError = value;
                RaisePropertyChanged(() => IsEmailTextError);
            }
        }

        /// <summary>
        /// Returns the localized FillEmailText string, read fresh on each get; it does not depend
        /// on EmailText.
        /// </summary>
        public string EmailTextError
        {
            get
            {
                return SharedTextSource.GetText("FillEmailText");
            }
        }
        #endregion Property   
    }
}
