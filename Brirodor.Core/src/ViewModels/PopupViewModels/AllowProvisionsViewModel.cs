/*
 * Backs a popup that loads a confirmation text for the parcel saved in Settings and lets the user
 * accept it, optionally asking for an email. When the network is available, the constructor loads
 * the text right away through GetCommit; otherwise it shows only a no-internet message.
 * AllowExecute sends the acceptance with the same user, parcel id and parcel password taken from
 * Settings. On success it clears the saved parcel id and sets IsBack for the view to react to.
 * Server failures that carry a status and no data show that status in a sliding box.
 */
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.Services;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.Messages;
using Cirrious.MvvmCross.ViewModels;
using System.Linq.Expressions;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Enums;
using Brirodor.Core.Utils;

namespace Brirodor.Core.ViewModels.PopupViewModels
{
	public class AllowProvisionsViewModel : MainViewModel 
	{
		public AllowProvisionsViewModel(IViewModelParams param) : base(param)
		{
            SetLanguage(param);

            // The text is requested only once, here. If the network is down at creation, nothing
            // in this class requests it again.
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                GetCommit();
            }
            else
            {
                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(
                        SharedTextSource.GetText("InformationHeader"),
                        SharedTextSource.GetText("NoneInternet")
                    );
                });
            }
		}

        /// <summary>
        /// Every request field comes from Settings, so SavePclId and SaveParcelPassword must
        /// already be set when this view model is created.
        /// </summary>
        private void GetCommit()
        {
            GetFdsPclsDatasHelper param = new GetFdsPclsDatasHelper()
            {
                UserId = Settings.SaveUser.UserId,
                PclId = Settings.SavePclId,
                Fdspwd = Settings.SaveParcelPassword
            };

            // On iOS, ConfirmationScreenData holds a single space as committxt while the request
            // is pending. On other platforms it stays null until a reply with data arrives.
            if (CurrentPlatform == PlatformEnum.Ios)
            {
                ConfirmationScreenData = new FdsConfirmationScreenData()
                    {
                        committxt = " "
                    };
            }

            BrirodorServiceSingleton.Instance.Service.GetFdsAcceptScreenDatas(param, (bool b, FdsConfirmationScreenData data, string status) =>
            {
                if (b)
                {
                    if (data != null)
                    {
                        // Both properties are updated: ConfirmationScreenData for bindings on the
                        // whole object, and ReportContent for the text alone, which notifies only
                        // when the text actually differs.
                        ConfirmationScreenData = data;
                        ReportContent = ConfirmationScreenData.committxt;
                    }
                }
                else
                {
                    // A failure that has data, or that has no status text, shows nothing.
                    if (!string.IsNullOrEmpty(status) && data == null)
                    {
                        DialogService.ShowSlidingBox(
                            SharedTextSource.GetText("InformationHeader"),
                            status
                        );
                    }
                }

            });
        }

		#region Allow Command

		public MvxCommand AllowCommand
		{
            get {
                return new MvxCommand(AllowExecute);
            }   
		}

		private void AllowExecute()
        {
            // The network is checked again on each tap, independently of the check made in the
            // constructor.
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                // IsSendEmail is read when Allow is tapped, so the bound value at that moment is
                // what the server receives.
                SaveFdsAcceptScreenDatasHelper param = new SaveFdsAcceptScreenDatasHelper()
                {
                    UserId = Settings.SaveUser.UserId,
                	PclId = Settings.SavePclId,
                    SendEmail = IsSendEmail,
                    Fdspwd = Settings.SaveParcelPassword
                };

                BrirodorServiceSingleton.Instance.Service.SaveFdsAcceptScreenDatas(param, (b, data, status) =>
                {
                    if (b)
                    {
                        if (data != null)
                        {
                            InvokeOnMainThread(() =>
                                {
                                    DialogService.ShowSlidingBox(
                                        SharedTextSource.GetText("InformationHeader"),
                                        data.message
                                    );
                                });

                            // After this, any later request built from Settings sends an empty
                            // PclId, so the same acceptance cannot be sent again with this parcel
                            // id.
                            Settings.SavePclId = string.Empty;
                            // Set only here, after a successful reply with data; nothing in this
                            // class sets it back to false.
                            IsBack = true;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(status) && data == null)
                        {
                            DialogService.ShowSlidingBox(
                                SharedTextSource.GetText("InformationHeader"),
                                status
                            );
                        }
                    }
                });
            }
            else
            {
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(
                    SharedTextSource.GetText("InformationHeader"),
                    SharedTextSource.GetText("NoneInternet")
                ));
            }
		}

		#endregion

		#region Denied Command

		public MvxCommand DeniedCommand
		{
			get{
				return new MvxCommand(DeniedExecute);
			}
		}

		private void DeniedExecute()
		{
		}

		#endregion

        #region Inicialize ViewModel Properties

        public bool IsSendEmail
        {
            get {
                return _isSendEmail;
            }
            set {
                _isSendEmail = value;
                RaisePropertyChanged(() => IsSendEmail);
            }
        }

        public FdsConfirmationScreenData ConfirmationScreenData
        {
            get {
                return _confirmationScreenData;
            }
            set {
                _confirmationScreenData = value;
                RaisePropertyChanged(() => ConfirmationScreenData);
            }
        }

        /// <summary>
        /// The equality guard skips the notification when the same text arrives again, unlike the
        /// other setters here, which always notify.
        /// </summary>
        public string ReportContent
        {
            get {
                return _reportContent;
            }
            set {
                if (_reportContent != value)
                {
                    _reportContent = value;
                    RaisePropertyChanged(() => ReportContent);
                }
            }
        }

        /// <summary>
        /// Bound by the view as the signal that the acceptance succeeded.
        /// </summary>
        public bool IsBack
        {
            get {
                return _isBack;
            }
            set {
                _isBack = value;
                RaisePropertyChanged(() => IsBack);
            }
        }

        #endregion

        #region Inicialize ViewModel Privates

        private bool _isSendEmail;
        private FdsConfirmationScreenData _confirmationScreenData;
        private string _reportContent;
        private bool _isBack;
        #endregion
    }
}
