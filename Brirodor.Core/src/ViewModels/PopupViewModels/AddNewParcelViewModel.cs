/*
 * Backs a popup where the user types a parcel number and registers it for a direction taken from
 * the navigation parameter. Init deserializes that parameter into RegisteredParcels, whose
 * Direction sets both the registration direction and the message Cancel publishes. The
 * ParcelNumber setter checks each typed value and sets IsParcelNumberTrue only for a 12-character
 * number that passes the check-digit test. SendExecute refuses to send unless that flag is set.
 * Once a registration attempt finishes, whether it succeeds or fails, the progress bar is hidden
 * and the field is cleared.
 */
using Brirodor.Core.ViewModels.Bases;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Services;
using Brirodor.Core.Messages;
using Newtonsoft.Json;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.Utils;
using System.Linq.Expressions;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Enums;

namespace Brirodor.Core.ViewModels.PopupViewModels
{
	public class AddNewParcelViewModel : MainViewModel
	{
        /// <summary>
        /// Both flags start false, so Send shows the check-digit message until a valid number has
        /// been typed.
        /// </summary>
        public AddNewParcelViewModel (IViewModelParams param) : base(param)
        {
			SetLanguage(param);

            IsParcelNumberError = false;
            IsParcelNumberTrue = false;
        }

        /// <summary>
        /// Cancel and Send both read RegisteredParcels.Direction, so they need a non-empty JSON
        /// parameter here; a null or empty one leaves RegisteredParcels null.
        /// </summary>
        public void Init(string parcel)
        {
            RegisteredParcels = !string.IsNullOrEmpty(parcel) ? JsonConvert.DeserializeObject<GetRegisteredParcelsHelper>(parcel) : null;
        }

        #region Cancel Command

        public MvxCommand CancelCommand
        {
            get {
                return new MvxCommand(CancelExecute);
            }
        }

        /// <summary>
        /// Direction 1 publishes FromParcelMessage, 2 publishes ToParcelMessage and the All value
        /// publishes TrackAndTraceMessage. Any other value, including a null Direction, publishes
        /// nothing.
        /// </summary>
        private void CancelExecute()
        {
            switch (RegisteredParcels.Direction)
            {
                case 1:
                    MessengerService.Publish<FromParcelMessage>(new FromParcelMessage (this));
                    break;

                case 2:
                    MessengerService.Publish<ToParcelMessage>(new ToParcelMessage (this));
                    break;

                case (int) RegisteredParcelDirectionEnum.All:
                    MessengerService.Publish<TrackAndTraceMessage>(new TrackAndTraceMessage (this));
                    break;

            }

            // Close runs after the switch in every case, so the popup is dismissed even when no
            // message was published.
            Close (this);
        }

        #endregion

        #region Send Command

        public MvxCommand SendCommand
        {
            get {
                return new MvxCommand(SendExecute);
            }
        }

        /// <summary>
        /// The checks run in order: network first, then the check-digit flag, then non-empty text.
        /// Direction is read with .Value, so a null Direction throws here instead of sending.
        /// </summary>
        private void SendExecute()
        {
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                if (IsParcelNumberTrue)
                {
                    bool isValid = true;

                    // The setter clears the flag on every assignment, so a set flag means the last
                    // value was a checked 12-character number. IsParcelNumberError, inherited from
                    // the base class, is what reports the empty case to the view.
                    if (string.IsNullOrEmpty(ParcelNumber))
                    {
                        IsParcelNumberError = true;
                        isValid = false;
                    }
                    else
                    {
                        IsParcelNumberError = false;
                    }

                    if (isValid)
                    {
                        NewParcelRegistHelper param = new NewParcelRegistHelper()
                        {
                            PclId = ParcelNumber,
                            Direction = RegisteredParcels.Direction.Value,
                            UserId = Settings.SaveUser.UserId
                        };

                        // This progress bar is hidden on the main thread in both branches of the
                        // callback.
                        DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));

                        BrirodorServiceSingleton.Instance.Service.RegisterNewParcel(param, (b, data, parcelStatus) =>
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

                                    // Assigning the empty string goes through the setter, which
                                    // resets IsParcelNumberTrue but raises no ParcelNumber change
                                    // for a length below 11. The explicit RaisePropertyChanged is
                                    // what clears the field in the view.
                                    ParcelNumber = string.Empty;
                                    RaisePropertyChanged(() => ParcelNumber);

                                    IsParcelNumberTrue = false;
                                });
                            }

                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                        else
                        {
                            // A status text is shown only when the server returned no data. A
                            // failure that has data, or that has no status, just clears the field.
                            if (!string.IsNullOrEmpty(parcelStatus) && data == null)
                            {
                                DialogService.ShowSlidingBox(
                                    SharedTextSource.GetText("InformationHeader"),
                                    parcelStatus
                                );

                                IsParcelNumberTrue = false;
                            }

                            InvokeOnMainThread(() =>
                                {
                                    DialogService.HideProgressBar();
                                    ParcelNumber = string.Empty;

                                    RaisePropertyChanged(() => ParcelNumber);
                                });
                        }
                    });
                    }
                }
                else
                {
                    // A number that has not passed the check, including any shorter than 12
                    // characters, gets the check-digit message and nothing is sent.
                    InvokeOnMainThread(() => DialogService.ShowSlidingBox(
                        SharedTextSource.GetText("InformationHeader"),
                        SharedTextSource.GetText("CheckDigitError")
                    ));

                    return;
                }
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

        #region Inicialize ViewModel properties

        public GetRegisteredParcelsHelper RegisteredParcels
        {
            get {
                return _registeredParcels;
            }
            set {
                _registeredParcels = value;
                RaisePropertyChanged(() => RegisteredParcels);
            }
        }

        /// <summary>
        /// value must not be null, because its Length is read. Example: an 11-character entry such
        /// as "12345678901" raises the change with the flag false. Typing a 12th character runs
        /// CheckPackLastNumber, and a non-empty result sets the flag. Entries of 13 or more
        /// characters raise the change without any check. Anything under 11 characters is stored
        /// with no notification.
        /// </summary>
        public string ParcelNumber
        {
            get
            {
                return _parcelNumber;
            }
            set
            {
                _parcelNumber = value;
                // The send flag holds only while the field holds a number that passed its check.
                IsParcelNumberTrue = false;

                if (value.Length >= 11)
                {
                    // Only a 12-character value is checked against its check digit. An
                    // 11-character value is only published to the view.
                    if (value.Length == 12)
                    {
                        if (!string.IsNullOrEmpty(CheckDigit.CheckPackLastNumber(value)))
                        {
                            RaisePropertyChanged(() => ParcelNumber);
                            IsParcelNumberTrue = true;
                        }
                        else
                        {
                            // After a failed check the value stays stored, but no ParcelNumber
                            // change is raised and the flag stays false.
                            InvokeOnMainThread(() => DialogService.ShowSlidingBox(
                            SharedTextSource.GetText("InformationHeader"),
                            SharedTextSource.GetText("CheckDigitError")
                        ));

                            return;
                        }
                    }
                    else
                        RaisePropertyChanged(() => ParcelNumber);
                }
            }
        }

        /// <summary>
        /// Gates SendExecute. It is cleared on every ParcelNumber assignment and after each
        /// registration attempt.
        /// </summary>
        public bool IsParcelNumberTrue
        {
            get {
                return _isParcelNumberTrue;
            }
            set {
                _isParcelNumberTrue = value;
                RaisePropertyChanged(()=>IsParcelNumberTrue);
            }
        }

        #endregion

        #region Inicialize ViewModel privates

        private GetRegisteredParcelsHelper _registeredParcels;
        private string _parcelNumber;
        private bool _isParcelNumberTrue;

        #endregion



	}
}
