/*
 * Builds a gift service order from form input and sends it through the shared service instance.
 * The view writes sender and recipient fields into SendServiceOrder, and BuyExecute copies only
 * the filled ones into a new request along with the user id, the gift id and the pickup date. The
 * two default-address toggles decide which fields are checked and also drive the visibility of the
 * manual address panels. Init has to run before BuyCommand, because buying reads the gift passed
 * to Init. After a successful send the popup closes and each platform gets its own back-navigation
 * signal.
 */
using System;
using System.Linq.Expressions;
using Cirrious.CrossCore;
using Cirrious.CrossCore.UI;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Enums.ServiceEnum;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Newtonsoft.Json;

namespace Brirodor.Core.ViewModels.PopupViewModels
{
    /// <summary>
    /// Popup that builds a gift service order from sender and recipient addresses or from the saved
    /// defaults.
    /// </summary>
    public class ServiceAllowViewModel : MainViewModel
    {
        /// <summary>
        /// Holds the form input. It is never sent itself: BuyExecute copies its filled fields into
        /// a fresh request object on each attempt.
        /// </summary>
        private SendServiceOrderHelper _sendServiceOrder;
        private GiftItem _gift;
        /// <summary>
        /// When true, the sender address fields are neither checked nor copied, and the request
        /// only carries the default flag.
        /// </summary>
        private bool _isDefaultFromAddress;
        private bool _isSaveFromAddress;
        private bool _isDefaultToAddress;
        private bool _isSaveToAddress;
        /// <summary>
        /// Derived from the default-address toggles by their setters, so changing a toggle also
        /// updates this flag.
        /// </summary>
        private bool _isVisibleFromPanel;
        private bool _isVisibleToPanel;
        private DateTime _selectedDate;


        /// <summary>
        /// The flags below are set through their property setters, so each assignment raises a
        /// change event and runs any logic in that setter.
        /// </summary>
        public ServiceAllowViewModel(IViewModelParams param)
            : base(param)
        {
            SetLanguage(param);

            // BuyExecute reads fields from this object without a null check, so it is created here
            // before the form can be used.
            SendServiceOrder = new SendServiceOrderHelper();
            // This goes through the SelectedDate setter. DateTime.Now is never earlier than
            // today's midnight, so the value is accepted on every platform and no date dialog
            // appears.
            SelectedDate = DateTime.Now;

            // Setting both default toggles to false also sets IsVisibleFromPanel and
            // IsVisibleToPanel to true, so both manual address panels start visible.
            IsDefaultFromAddress = false;
            IsSaveFromAddress = false;
            IsDefaultToAddress = false;
            IsSaveToAddress = false;
            IsNameError = false;
            IsZipCodeError = false;
            IsCityError = false;
            IsPhoneError = false;
            IsStreetError = false;
            IsToNameError = false;
            IsToZipCodeError = false;
            IsToCityError = false;
            IsToPhoneError = false;
            IsToStreetError = false;
            IsNoteError = false;

        }

        /// <summary>
        /// The gift arrives as JSON text, and null or empty text leaves Gift null.
        /// </summary>
        public void Init(string gift)
        {
            Gift = !string.IsNullOrEmpty(gift) ? JsonConvert.DeserializeObject<GiftItem>(gift) : null;
            // The date is reset to now on every init, so an earlier pick is not kept.
            SelectedDate = DateTime.Now;
        }

        public MvxCommand CancelCommand
        {
            get { return new MvxCommand(CancelExecute); }
        }

        private void CancelExecute()
        {
            Close(this);
        }

        public MvxCommand BuyCommand
        {
            get { return new MvxCommand(BuyExecute); }
        }

        /// <summary>
        /// Checks the network first, then validates the sender, formats the pickup date and
        /// validates the recipient, in that order. The order is sent only when both address checks
        /// pass. A failed field check only sets that field's error flag and shows no dialog, so the
        /// highlighted fields are the only feedback.
        /// </summary>
        private void BuyExecute()
        {
            if (NetworkService.CheckInternet() == NetworkEnum.None)
            {
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                      SharedTextSource.GetText("NoneInternet")));
                return;
            }

            // Gift must be set by Init before buying, because a null Gift throws here.
            var sendOrder = new SendServiceOrderHelper
            {
                UserId = Settings.SaveUser.UserId,
                GiftId = Gift.GiftId
            };

            // Sender and recipient are validated separately, and an order is sent only when both
            // pass.
            var isChecked = true;
            var isToChecked = true;

            // The default address flag is sent as the string "1" or "0", and the address fields
            // are then skipped.
            if (IsDefaultFromAddress)
            {
                sendOrder.FromSameAsDefault = "1";
            }
            else
            {
                sendOrder.FromSameAsDefault = "0";

                // Each sender field is copied into the request only when it is not empty. An empty
                // field leaves that request property unset and marks its error flag.
                if (string.IsNullOrEmpty(SendServiceOrder.FromName))
                {
                    IsNameError = true;
                    isChecked = false;
                }
                else
                {
                    IsNameError = false;
                    sendOrder.FromName = SendServiceOrder.FromName;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.FromStreet))
                {
                    IsStreetError = true;
                    isChecked = false;
                }
                else
                {
                    IsStreetError = false;
                    sendOrder.FromStreet = SendServiceOrder.FromStreet;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.FromZip))
                {
                    IsZipCodeError = true;
                    isChecked = false;
                }
                else
                {
                    IsZipCodeError = false;
                    sendOrder.FromZip = SendServiceOrder.FromZip;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.FromCity))
                {
                    IsCityError = true;
                    isChecked = false;
                }
                else
                {
                    IsCityError = false;
                    sendOrder.FromCity = SendServiceOrder.FromCity;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.FromPhone))
                {
                    IsPhoneError = true;
                    isChecked = false;
                }
                else
                {
                    IsPhoneError = false;
                    sendOrder.FromPhone = SendServiceOrder.FromPhone;
                }

                // The save-to-default flag is set only on the manual-address path. When the
                // default sender is used, FromSaveToDefault stays unset in the request.
                if (IsSaveFromAddress)
                {
                    sendOrder.FromSaveToDefault = "1";
                }
                else
                {
                    sendOrder.FromSaveToDefault = "0";
                }
            }

            // Hungary sends the date year first, and every other country sends it day first, for
            // example 2024.03.05 against 05.03.2024.
            switch (Settings.SaveCountry)
            {
                // The switch runs no matter how the sender check turned out. If it throws, the
                // recipient checks below never run, so the recipient error flags keep their values
                // from the previous attempt.
                case CountriesCodeEnum.HU:
                    sendOrder.PickupDay = SelectedDate.ToString("yyyy.MM.dd");
                    break;
                case CountriesCodeEnum.SK:
                    sendOrder.PickupDay = SelectedDate.ToString("dd.MM.yyyy");
                    break;
                case CountriesCodeEnum.CZ:
                    sendOrder.PickupDay = SelectedDate.ToString("dd.MM.yyyy");
                    break;
                case CountriesCodeEnum.HR:
                    sendOrder.PickupDay = SelectedDate.ToString("dd.MM.yyyy");
                    break;
                case CountriesCodeEnum.SI:
                    sendOrder.PickupDay = SelectedDate.ToString("dd.MM.yyyy");
                    break;
                case CountriesCodeEnum.RO:
                    sendOrder.PickupDay = SelectedDate.ToString("dd.MM.yyyy");
                    break;
                case CountriesCodeEnum.EN:
                    sendOrder.PickupDay = SelectedDate.ToString("dd.MM.yyyy");
                    break;
                // A country value outside the enum throws before any request is sent.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The recipient follows the same pattern as the sender but records its result in
            // isToChecked, so the two sides are tracked separately.
            if (IsDefaultToAddress)
            {
                sendOrder.ToSameAsDefault = "1";
            }
            else
            {
                sendOrder.ToSameAsDefault = "0";

                if (string.IsNullOrEmpty(SendServiceOrder.ToName))
                {
                    IsToNameError = true;
                    isToChecked = false;
                }
                else
                {
                    IsToNameError = false;
                    sendOrder.ToName = SendServiceOrder.ToName;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.ToStreet))
                {
                    IsToStreetError = true;
                    isToChecked = false;
                }
                else
                {
                    IsToStreetError = false;
                    sendOrder.ToStreet = SendServiceOrder.ToStreet;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.ToZip))
                {
                    IsToZipCodeError = true;
                    isToChecked = false;
                }
                else
                {
                    IsToZipCodeError = false;
                    sendOrder.ToZip = SendServiceOrder.ToZip;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.ToCity))
                {
                    IsToCityError = true;
                    isToChecked = false;
                }
                else
                {
                    IsToCityError = false;
                    sendOrder.ToCity = SendServiceOrder.ToCity;
                }

                if (string.IsNullOrEmpty(SendServiceOrder.ToPhone))
                {
                    IsToPhoneError = true;
                    isToChecked = false;
                }
                else
                {
                    IsToPhoneError = false;
                    sendOrder.ToPhone = SendServiceOrder.ToPhone;
                }

                // The note is optional and is copied even when it is null or empty.
                sendOrder.Note = SendServiceOrder.Note;

                // As with the sender, ToSaveToDefault is written only when the recipient address
                // is entered by hand.
                if (IsSaveToAddress)
                {
                    sendOrder.ToSaveToDefault = "1";
                }
                else
                {
                    sendOrder.ToSaveToDefault = "0";
                }
            }

            // The nested checks mean that both sides must pass. If either fails, nothing is sent,
            // no progress bar is shown and the user only sees the field flags.
            if (isChecked)
            {
                if (isToChecked)
                {
                    // The progress bar is shown before the request, and each branch of the
                    // callback below hides it again.
                    DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                    // The callback reports success, response data and a status text, and a success
                    // without data only hides the progress bar.
                    BrirodorServiceSingleton.Instance.Service.SendServiceOrder(sendOrder, (b, data, orderStatus) =>
                    {
                        // There are four outcomes: success with data shows the message, closes the
                        // popup and signals back navigation; success without data only hides the
                        // bar; failure with a status text and no data shows that status; any other
                        // failure only hides the bar.
                        if (b)
                        {                            
                            if (data != null)
                            {
                                // The server message is shown on every platform here, and on
                                // Windows Phone it is also kept in Settings further down.
                                InvokeOnMainThread(
                                    () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                        data.message));
                                InvokeOnMainThread(() => DialogService.HideProgressBar());
                                // The popup closes before the platform step below, so each
                                // platform handles returning past the previous screen in its own
                                // way.
                                Close(this);
                                if (CurrentPlatform == PlatformEnum.WindowsPhone)
                                {
                                    // Windows Phone gets no messenger event. It stores the server
                                    // message and a buy flag in Settings and clears SaveBack.
                                    Settings.SaveWpBuyText = data.message;
                                    Settings.SaveWpBuy = true;
                                    Settings.SaveBack = false;
                                }
                                else if (CurrentPlatform == PlatformEnum.Ios)
                                {
                                    Settings.backTwoView = true;
                                }
                                else if (CurrentPlatform == PlatformEnum.Android)
                                {
                                    // Android listens for this message to step back one more
                                    // screen.
                                    MessengerService.Publish(new BackMessage(this));
                                }
                            }
                            else
                                InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                        else if (!string.IsNullOrEmpty(orderStatus) && data == null)
                        {
                            // This branch needs a status text and no data. A failure that returns
                            // data or an empty status falls through to the plain hide below.
                            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                orderStatus);
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                        else
                        {
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Raises a change only when the whole object is replaced. Edits to its inner fields do not
        /// raise a change through this property.
        /// </summary>
        public SendServiceOrderHelper SendServiceOrder
        {
            get { return _sendServiceOrder; }
            set
            {
                _sendServiceOrder = value;
                RaisePropertyChanged(() => SendServiceOrder);
            }
        }

        /// <summary>
        /// Null when Init received empty text, and BuyExecute then fails when it reads GiftId.
        /// </summary>
        public GiftItem Gift
        {
            get { return _gift; }
            set
            {
                _gift = value;
                RaisePropertyChanged(() => Gift);
            }
        }


        public bool IsDefaultFromAddress
        {
            get { return _isDefaultFromAddress; }
            set
            {
                _isDefaultFromAddress = value;
                // The manual address panel is shown only while the default address is not used.
                IsVisibleFromPanel = !value;
                
                // Only iOS clears the sender error flags when this toggle changes.
                if (CurrentPlatform == PlatformEnum.Ios)
                {
                    IsNameError = false;
                    IsZipCodeError = false;
                    IsCityError = false;
                    IsStreetError = false;
                    IsPhoneError = false;
                }                
                // The change for this toggle is raised after the panel and error flags are
                // updated, so listeners see those dependent values already set.
                RaisePropertyChanged(() => IsDefaultFromAddress);
            }
        }

        /// <summary>
        /// Read by BuyExecute only when the default sender address is off.
        /// </summary>
        public bool IsSaveFromAddress
        {
            get { return _isSaveFromAddress; }
            set
            {
                _isSaveFromAddress = value;
                RaisePropertyChanged(() => IsSaveFromAddress);
            }
        }

        public bool IsDefaultToAddress
        {
            get { return _isDefaultToAddress; }
            set
            {
                _isDefaultToAddress = value;
                // Like the sender toggle, using the default recipient hides the manual recipient
                // panel, and turning it off shows the panel again.
                IsVisibleToPanel = !value;
                // On iOS the note error flag is cleared together with the recipient address flags.
                if (CurrentPlatform == PlatformEnum.Ios)
                {
                    IsToNameError = false;
                    IsToZipCodeError = false;
                    IsToCityError = false;
                    IsToStreetError = false;
                    IsToPhoneError = false;
                    IsNoteError = false;
                }
                RaisePropertyChanged(() => IsDefaultToAddress);
            }
        }

        /// <summary>
        /// Read by BuyExecute only when the default recipient address is off.
        /// </summary>
        public bool IsSaveToAddress
        {
            get { return _isSaveToAddress; }
            set
            {
                _isSaveToAddress = value;
                RaisePropertyChanged(() => IsSaveToAddress);
            }
        }

        /// <summary>
        /// Normally written by the IsDefaultFromAddress setter. Setting it directly does not change
        /// the toggle, so the two can then disagree.
        /// </summary>
        public bool IsVisibleFromPanel
        {
            get { return _isVisibleFromPanel; }
            set
            {
                _isVisibleFromPanel = value;
                RaisePropertyChanged(() => IsVisibleFromPanel);
            }
        }

        public bool IsVisibleToPanel
        {
            get { return _isVisibleToPanel; }
            set
            {
                _isVisibleToPanel = value;
                RaisePropertyChanged(() => IsVisibleToPanel);
            }
        }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                // Off iOS a date before today is rejected, and raising the event still makes the
                // picker show the kept value again.
                if (CurrentPlatform != PlatformEnum.Ios)
                {
                    // The check compares against midnight today, so any time of the current day is
                    // accepted.
                    if (value >= DateTime.Now.Date)
                    {
                        // For example, at 15:00 a value of today 00:00 is stored, because it
                        // equals DateTime.Now.Date.
                        _selectedDate = value;
                        RaisePropertyChanged(() => SelectedDate);
                    }
                    else
                    {
                        // For example, picking yesterday keeps the earlier _selectedDate and shows
                        // the date error dialog instead.
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                  SharedTextSource.GetText("DateError"));
                        RaisePropertyChanged(() => SelectedDate);
                    }
                }
                else
                {
                    // iOS stores any value, past dates included, without a check or a dialog.
                    _selectedDate = value;
                    RaisePropertyChanged(() => SelectedDate);
                }
            }
        }
    }
}
