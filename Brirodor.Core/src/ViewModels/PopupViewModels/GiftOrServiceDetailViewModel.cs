/*
 * Shows one gift or service and, on Buy, checks the user's point balance before opening the
 * confirmation popup. Init deserializes the gift from navigation JSON and uses its Type to decide
 * whether the amount field is shown: type "1" shows it and type "2" hides it. BuyExecute calls
 * GetBalance for the saved user. If the points cover the cost, it opens GiftAllowViewModel for
 * type "1" with the gift JSON and amount, or ServiceAllowViewModel for type "2" with only the gift
 * JSON.
 */
namespace Brirodor.Core.ViewModels.PopupViewModels
{
    #region Usings

    using System;
    using Cirrious.MvvmCross.ViewModels;
    using Enums;
    using ServiceModels.ModelItems;
    using ServiceModels.Request;
    using Services;
    using Utils;
    using ViewModels.Bases;
    using Newtonsoft.Json;

    #endregion

    public class GiftOrServiceDetailViewModel : MainViewModel
    {
        /// <summary>
        /// Starts with an empty GiftItem so bindings have an object to read before Init runs.
        /// </summary>
        public GiftOrServiceDetailViewModel(IViewModelParams param)
            : base(param)
        {
            this.SetLanguage(param);
            this.Gift = new GiftItem();
        }

        /// <summary>
        /// A null or empty argument, or JSON that deserializes to null, falls back to an empty
        /// GiftItem, so Gift is not null after Init. Types other than "1" and "2" leave
        /// IsVisibleAmount unchanged, which is false on a fresh instance.
        /// </summary>
        public void Init(string gift)
        {
            this.Gift = !string.IsNullOrEmpty(gift) ? JsonConvert.DeserializeObject<GiftItem>(gift) : null;

            if (this.Gift != null)
            {
                switch (this.Gift.Type)
                {
                    case "1":
                        this.IsVisibleAmount = true;
                        break;

                    case "2":
                        this.IsVisibleAmount = false;
                        break;
                }
            }
            else
                this.Gift = new GiftItem();
        }

        /// <summary>
        /// Closes this view model directly, without going through a command.
        /// </summary>
        public void CloseView()
        {
            this.Close(this);
        }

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
        /// Builds the balance request from Settings.SaveUser.UserId. When the amount field is
        /// visible, Amount must be above zero, or a FillCount message is shown and no request is
        /// made. When the field is hidden, the same type dispatch runs without that check.
        /// </summary>
        private void BuyExecute()
        {
            var param = new UserHelper { UserId = Settings.SaveUser.UserId };

            if (this.IsVisibleAmount)
            {
                if (this.Amount > 0)
                {
                    // The gift is serialized because navigation passes it as a string. The next
                    // popup's Init deserializes it back.
                    var giftJson = JsonConvert.SerializeObject(this.Gift);

                    if (this.Gift.Type == "1")
                    {
                        BrirodorServiceSingleton.Instance.Service.GetBalance(param, (b, data, balanceStatus) =>
                        {
                            if (b)
                            {
                                // Type "1" costs PointValue times Amount. With a PointValue of 50
                                // and an Amount of 3 the user needs at least 150 points, and
                                // exactly 150 is enough.
                                if (data.points >= Convert.ToInt32(this.Gift.PointValue) * this.Amount)
                                {
                                    // Amount is passed on together with the gift so the order
                                    // popup can send it.
                                    this.ShowViewModel<GiftAllowViewModel>(new { gift = giftJson, amount = this.Amount });
                                }
                                else
                                    this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("BalanceAmountError"));
                            }
                            else
                                this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), balanceStatus);
                        });
                    }
                    else if (this.Gift.Type == "2")
                    {
                        // Type "2" needs the points for one PointValue only, so Amount is neither
                        // multiplied in nor forwarded.
                        BrirodorServiceSingleton.Instance.Service.GetBalance(param, (b, data, balanceStatus) =>
                        {
                            if (b)
                            {
                                if (data.points >= Convert.ToInt32(this.Gift.PointValue))
                                {
                                    this.ShowViewModel<ServiceAllowViewModel>(new { gift = giftJson });
                                }
                                else
                                    this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("BalanceAmountError"));
                            }
                            else
                                this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), balanceStatus);
                        });
                    }
                }
                else
                {
                    // The amount field is visible but Amount is zero or less. The user is asked to
                    // fill in a count and no balance request is made.
                    this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("FillCount"));
                }
            }
            else
            {
                // Hidden-amount path: the same serialization and type dispatch as above, without
                // the Amount > 0 check.
                var giftJson = JsonConvert.SerializeObject(this.Gift);

                if (this.Gift.Type == "1")
                {
                    BrirodorServiceSingleton.Instance.Service.GetBalance(param, (b, data, balanceStatus) =>
                    {
                        if (b)
                        {
                            if (data.points >= Convert.ToInt32(this.Gift.PointValue) * this.Amount)
                            {
                                this.ShowViewModel<GiftAllowViewModel>(new { gift = giftJson, amount = this.Amount });
                            }
                            else
                                this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("BalanceAmountError"));
                        }
                        else
                            this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), balanceStatus);
                    });
                }
                else if (this.Gift.Type == "2")
                {
                    BrirodorServiceSingleton.Instance.Service.GetBalance(param, (b, data, balanceStatus) =>
                    {
                        if (b)
                        {
                            if (data.points >= Convert.ToInt32(this.Gift.PointValue))
                            {
                                this.ShowViewModel<ServiceAllowViewModel>(new { gift = giftJson });
                            }
                            else
                                this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("BalanceAmountError"));
                        }
                        else
                            this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), balanceStatus);
                    });
                }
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
        /// Localized text fetched from SharedTextSource on each read.
        /// </summary>
        public string AmountError
        {
            get
            {
                return this.SharedTextSource.GetText("FillParcelNumber");
            }
        }

        private bool _isAmountError;

        public bool IsAmountError
        {
            get
            {
                return this._isAmountError;
            }

            set
            {
                this._isAmountError = value;
                this.RaisePropertyChanged(() => this.IsAmountError);
            }
        }

        private bool _isVisibleAmount;

        /// <summary>
        /// Set only by Init from Gift.Type. It also decides which branch of BuyExecute runs.
        /// </summary>
        public bool IsVisibleAmount
        {
            get
            {
                return this._isVisibleAmount;
            }

            set
            {
                this._isVisibleAmount = value;
                this.RaisePropertyChanged(() => this.IsVisibleAmount);
            }
        }
    }
}
