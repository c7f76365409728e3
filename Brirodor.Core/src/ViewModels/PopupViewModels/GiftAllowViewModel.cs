/*
 * Collects a delivery address for a gift order and sends the order to the service. Init fills Gift
 * and Amount from the navigation arguments, and the view binds the address fields through
 * SendOrder and the per-field error flags. BuyCommand checks the connection and validates the
 * address unless the default one is chosen. It then builds a fresh SendOrderHelper request and
 * submits it. On success the popup closes, and each platform gets its own follow-up signal:
 * Settings values on Windows Phone and iOS, or a BackMessage on Android.
 */
namespace Brirodor.Core.ViewModels.PopupViewModels
{
    #region Usings

    using Cirrious.MvvmCross.ViewModels;
    using ServiceModels.ModelItems;
    using ServiceModels.Request;
    using ServiceModels.Response;
    using Services;
    using Utils;
    using ViewModels.Bases;
    using Enums;
    using Newtonsoft.Json;

    #endregion

    public class GiftAllowViewModel : MainViewModel
    {
        /// <summary>
        /// Starts with an empty SendOrderHelper for the bindings to write into and every flag
        /// false. Assigning IsDefaultAddress = false goes through its setter, which sets
        /// IsVisiblePanel to true, so the address panel starts shown.
        /// </summary>
        public GiftAllowViewModel(IViewModelParams param)
            : base(param)
        {
            this.SetLanguage(param);
            this.SendOrder = new SendOrderHelper();
            this.IsDefaultAddress = false;
            this.IsSaveAddress = false;
            this.IsNameError = false;
            this.IsZipCodeError = false;
            this.IsCityError = false;
            this.IsPhoneError = false;
            this.IsStreetError = false;
            this.IsNoteError = false;
        }

        /// <summary>
        /// Receives the values passed to ShowViewModel by the detail screen. gift arrives as JSON
        /// text, and a null or empty string leaves Gift null. amount is the count chosen there.
        /// </summary>
        public void Init(string gift, int amount)
        {
            this.Gift = !string.IsNullOrEmpty(gift) ? JsonConvert.DeserializeObject<GiftItem>(gift) : null;
            this.Amount = amount;
        }

        /// <summary>
        /// A new command is built on every read. It holds no state of its own, so repeated reads
        /// give equivalent commands.
        /// </summary>
        public MvxCommand CancelCommand
        {
            get
            {
                return new MvxCommand(this.CancelExecute);
            }
        }

        private void CancelExecute()
        {
            this.Close(this);
        }

        public MvxCommand BuyCommand
        {
            get
            {
                return new MvxCommand(this.BuyExecute);
            }
        }

        /// <summary>
        /// With no connection it only shows a message and sends nothing. Otherwise it copies values
        /// into a new request rather than sending SendOrder itself, so blank fields stay unset.
        /// Gift must already be set, because its GiftId is read unconditionally.
        /// </summary>
        private void BuyExecute()
        {
            if (this.NetworkService.CheckInternet() == NetworkEnum.None)
            {
                this.InvokeOnMainThread(() => this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("NoneInternet")));
                return;
            }

            var sendOrder = new SendOrderHelper
                {
                    UserId = Settings.SaveUser.UserId,
                    Amount = this.Amount,
                    GiftId = this.Gift.GiftId
                };

            // Every address field is checked even after one fails, so all missing fields are
            // flagged in one pass. isChecked stays true only if none is empty.
            var isChecked = true;

            if (this.IsDefaultAddress)
            {
                // With the default address chosen, only user, gift, amount and SameAsDefault "1"
                // are sent. No address field is validated in that case.
                sendOrder.SameAsDefault = "1";
            }
            else
            {
                sendOrder.SameAsDefault = "0";

                // Each field sets its own error flag and is copied into the request only when it
                // is non-empty. For example, a blank phone sets IsPhoneError, clears isChecked and
                // leaves ToPhone unset.
                if (string.IsNullOrEmpty(this.SendOrder.ToName))
                {
                    this.IsNameError = true;
                    isChecked = false;
                }
                else
                {
                    this.IsNameError = false;
                    sendOrder.ToName = this.SendOrder.ToName;
                }

                if (string.IsNullOrEmpty(this.SendOrder.ToStreet))
                {
                    this.IsStreetError = true;
                    isChecked = false;
                }
                else
                {
                    this.IsStreetError = false;
                    sendOrder.ToStreet = this.SendOrder.ToStreet;
                }

                if (string.IsNullOrEmpty(this.SendOrder.ToZip))
                {
                    this.IsZipCodeError = true;
                    isChecked = false;
                }
                else
                {
                    this.IsZipCodeError = false;
                    sendOrder.ToZip = this.SendOrder.ToZip;
                }

                if (string.IsNullOrEmpty(this.SendOrder.ToCity))
                {
                    this.IsCityError = true;
                    isChecked = false;
                }
                else
                {
                    this.IsCityError = false;
                    sendOrder.ToCity = this.SendOrder.ToCity;
                }

                if (string.IsNullOrEmpty(this.SendOrder.ToPhone))
                {
                    this.IsPhoneError = true;
                    isChecked = false;
                }
                else
                {
                    this.IsPhoneError = false;
                    sendOrder.ToPhone = this.SendOrder.ToPhone;
                }

                // SaveToDefault is sent only with a custom address, as "1" or "0" taken from
                // IsSaveAddress.
                if (this.IsSaveAddress)
                {
                    sendOrder.SaveToDefault = "1";
                }
                else
                {
                    sendOrder.SaveToDefault = "0";
                }
            }

            // When validation fails the method just returns. The error flags set above are the
            // only feedback.
            if (isChecked)
            {
                this.DialogService.ShowProgressBar(this.SharedTextSource.GetText("Loading"));
                // The callback receives a success flag, the response object and a status string.
                BrirodorServiceSingleton.Instance.Service.SendOrder(sendOrder, (b, data, orderStatus) =>
                    {
                        if (b)
                        {
                            // On success the server message, when present, is shown, and then the
                            // progress bar is hidden and the popup closed.
                            if (data != null)
                                this.InvokeOnMainThread(() => this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), data.message));

                            this.InvokeOnMainThread(() => this.DialogService.HideProgressBar());
                            this.Close(this);

                            // After success, Windows Phone keeps the server message in Settings,
                            // sets SaveWpBuy and clears SaveBack. iOS sets backTwoView, and
                            // Android publishes a BackMessage. Other platforms get none of these.
                            if (this.CurrentPlatform == PlatformEnum.WindowsPhone)
                            {
                                Settings.SaveWpBuyText = data != null ? data.message : null;
                                Settings.SaveWpBuy = true;
                                Settings.SaveBack = false;
                            }
                            else if (this.CurrentPlatform == PlatformEnum.Ios)
                            {
                                Settings.backTwoView = true;
                            }
                            else if (this.CurrentPlatform == PlatformEnum.Android)
                            {
                                this.MessengerService.Publish(new Messages.BackMessage(this));
                            }
                        }
                        else
                        {
                            // On failure the status text is shown only when no response object
                            // came back. The progress bar is hidden either way.
                            if (!string.IsNullOrEmpty(orderStatus) && data == null)
                                this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), orderStatus);

                            this.InvokeOnMainThread(() => this.DialogService.HideProgressBar());
                        }
                    });
            }
        }

        private bool _isDefaultAddress;

        public bool IsDefaultAddress
        {
            get
            {
                return this._isDefaultAddress;
            }

            // Choosing the default address hides the address panel through IsVisiblePanel, and
            // clearing it shows the panel again. On iOS every field error flag is also reset on
            // each change, so earlier error marks do not stay visible when the panel toggles.
            set
            {
                this._isDefaultAddress = value;
                this.IsVisiblePanel = !value;

                if (this.CurrentPlatform == PlatformEnum.Ios)
                {
                    this.IsNameError = false;
                    this.IsZipCodeError = false;
                    this.IsCityError = false;
                    this.IsStreetError = false;
                    this.IsPhoneError = false;
                    this.IsNoteError = false;
                }

                this.RaisePropertyChanged(() => this.IsDefaultAddress);
            }
        }

        /// <summary>
        /// Read only by BuyExecute, and only when a custom address is entered.
        /// </summary>
        private bool _isSaveAddress;

        public bool IsSaveAddress
        {
            get
            {
                return this._isSaveAddress;
            }

            set
            {
                this._isSaveAddress = value;
                this.RaisePropertyChanged(() => this.IsSaveAddress);
            }
        }

        /// <summary>
        /// Bound form state for the custom address. BuyExecute reads its To* fields but never sends
        /// this object.
        /// </summary>
        private SendOrderHelper _sendOrder;

        public SendOrderHelper SendOrder
        {
            get
            {
                return this._sendOrder;
            }

            set
            {
                this._sendOrder = value;
                this.RaisePropertyChanged(() => this.SendOrder);
            }
        }

        private bool _isVisibleOtherAddress;

        public bool IsVisibleOtherAddress
        {
            get
            {
                return this._isVisibleOtherAddress;
            }

            set
            {
                this._isVisibleOtherAddress = value;
                this.RaisePropertyChanged(() => this.IsVisibleOtherAddress);
            }
        }

        private GiftItem _gift;

        public GiftItem Gift
        {
            get
            {
                return this._gift;
            }

            set
            {
                this._gift = value;
                this.RaisePropertyChanged(() => this.Gift);
            }
        }

        /// <summary>
        /// Number of items ordered, set by Init and sent unchanged in the request.
        /// </summary>
        private int _amount;

        public int Amount
        {
            get
            {
                return this._amount;
            }

            set
            {
                this._amount = value;
                this.RaisePropertyChanged(() => this.Amount);
            }
        }

        /// <summary>
        /// Kept as the inverse of IsDefaultAddress whenever that property is set.
        /// </summary>
        private bool _isVisiblePanel;

        public bool IsVisiblePanel
        {
            get
            {
                return this._isVisiblePanel;
            }

            set
            {
                this._isVisiblePanel = value;
                this.RaisePropertyChanged(() => this.IsVisiblePanel);
            }
        }
    }
}
