/*
 * Builds one screen model that gathers every section view model from the shared ViewModelFinder
 * and exposes each through a property that raises change notifications, so a view can bind to all
 * sections at once. The constructor fills those properties first and then subscribes four
 * messenger handlers, keeping their tokens in fields. Refreshing goes through RefreshCommand: when
 * the network check reports Available, it publishes a message that hides the refresh button and
 * then a RefreshMessage for listeners; otherwise it only shows a warning. The refresh-button
 * handler mirrors every VisibleRefreshButtonMessage into IsVisibleRefreshButton, including the one
 * this class publishes itself.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.Services;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.DashboardViewModels;
using Brirodor.Core.ViewModels.Bases;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Messages;
using System.Runtime.CompilerServices;


namespace Brirodor.Core.ViewModels
{
    /// <summary>
    /// Dashboard that holds one instance of each section view model so a single screen can bind to
    /// all of them, and that reacts to logout, cancel, iOS logout and refresh-button messages from
    /// the messenger.
    /// </summary>
    public class DashboardViewModel : MainViewModel
    {
        /// <summary>
        /// Tokens for the subscriptions made in the constructor. Holding them in fields keeps them
        /// reachable for as long as the dashboard lives, because MvvmCross ends a subscription once
        /// its token is disposed or collected.
        /// </summary>
        private MvxSubscriptionToken _logOutToken;
        /// <summary>
        /// Never assigned, so it stays null.
        /// </summary>
        private MvxSubscriptionToken _timerToken;
        private MvxSubscriptionToken _cancelToken;
        private MvxSubscriptionToken _iosLogoutToken;
        private MvxSubscriptionToken _refreshButtonToken;

        private MenuViewModel _menu;

        /// <summary>
        /// MessengerService, DialogService, NetworkService and SharedTextSource are inherited
        /// members used by the handlers below.
        /// </summary>
        public DashboardViewModel(IViewModelParams param)
            : base(param)
        {
            // Runs before any subscription, so every section property is already set, each with
            // its own PropertyChanged raised, by the time a message handler can run.
            this.Initialize();
            // MvxReference.Weak makes the messenger hold this handler by a weak reference. The
            // null tag means no tag filter applies, and the other three subscriptions follow the
            // same pattern.
            this._logOutToken = this.MessengerService.Subscribe<LogOutMessage>(delegate(LogOutMessage message)
            {
                // The logout starts first; the progress bar is hidden afterwards on the UI
                // thread, because the message may arrive on a background thread.
                this.LogoutAreYouSure();
                this.InvokeOnMainThread(delegate
                {
                    this.DialogService.HideProgressBar();
                });
            }, MvxReference.Weak, null);
            // A cancel is reported to the user as a server error. The progress bar is hidden first
            // and the sliding box with the shared InformationHeader and ServerError texts is shown
            // second, both on the UI thread and in that order.
            this._cancelToken = this.MessengerService.Subscribe<CancelMessage>(delegate(CancelMessage message)
            {
                this.InvokeOnMainThread(delegate
                {
                    this.DialogService.HideProgressBar();
                    this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("ServerError"));
                });
            }, MvxReference.Weak, null);
            // Closes the dashboard itself on this message, with no dialog work.
            this._iosLogoutToken = this.MessengerService.Subscribe<iOSLogoutMessage>(delegate(iOSLogoutMessage message)
            {
                // Passing this dashboard to Close means the dashboard view model itself is closed,
                // not one of its sections.
                this.Close(this);
            }, MvxReference.Weak, null);
            // A page that could not load offline shows the refresh button; the refresh hides it.
            this._refreshButtonToken = this.MessengerService.Subscribe<VisibleRefreshButtonMessage>(delegate(VisibleRefreshButtonMessage message)
            {
                // Handles both directions. RefreshExecute publishes false through the same
                // messenger, and any publisher of true makes the button visible again.
                this.IsVisibleRefreshButton = message.IsVisible;
            }, MvxReference.Weak, null);
        }

        /// <summary>
        /// Takes sixteen section view models, Menu included, from the ViewModelFinder singleton.
        /// Each is assigned through its property setter, so every assignment sends its own change
        /// notification to bound views. Every call passes the same true argument.
        /// </summary>
        private void Initialize()
        {
            ViewModelFinder instance = ViewModelFinder.Instance;
            this.Menu = instance.GetViewModel<MenuViewModel>(true);
            this.Account = instance.GetViewModel<AccountViewModel>(true);
            this.Address = instance.GetViewModel<AddressViewModel>(true);
            this.AllowAccount = instance.GetViewModel<AllowAccountViewModel>(true);
            this.Contact = instance.GetViewModel<ContactViewModel>(true);
            this.CurrentBalance = instance.GetViewModel<CurrentBalanceViewModel>(true);
            this.FromParcel = instance.GetViewModel<FromParcelViewModel>(true);
            this.Gifts = instance.GetViewModel<GiftsViewModel>(true);
            this.Help = instance.GetViewModel<HelpViewModel>(true);
            this.MapSearch = instance.GetViewModel<MapSearchViewModel>(true);
            this.News = instance.GetViewModel<NewsViewModel>(true);
            this.OrdersGift = instance.GetViewModel<OrdersGiftViewModel>(true);
            this.Provisions = instance.GetViewModel<ProvisionsViewModel>(true);
            this.ShippingCalculator = instance.GetViewModel<ShippingCalculatorViewModel>(true);
            this.ToParcel = instance.GetViewModel<ToParcelViewModel>(true);
            this.TrackAndTrace = instance.GetViewModel<TrackAndTraceViewModel>(true);
        }

        /// <summary>
        /// Each read of this getter builds a new MvxCommand around RefreshExecute. With no
        /// can-execute delegate, the command always reports that it can execute.
        /// </summary>
        public override MvxCommand RefreshCommand
        {
            get
            {
                return new MvxCommand(RefreshExecute);
            }
        }

        /// <summary>
        /// Available from CheckInternet is treated as connected; any other value counts as offline
        /// and only a warning is shown.
        /// </summary>
        private void RefreshExecute()
        {
            // The connectivity check is a direct call whose result decides the branch before
            // anything is published.
            if (this.NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                // The hide message is published before the RefreshMessage, and both carry this
                // dashboard as sender. The handler subscribed in the constructor receives the hide
                // message and sets IsVisibleRefreshButton to false.
                this.MessengerService.Publish<VisibleRefreshButtonMessage>(new VisibleRefreshButtonMessage(this, false));
                this.MessengerService.Publish<RefreshMessage>(new RefreshMessage(this));
            } else {
                // Only the warning needs the UI thread. In this branch the refresh button keeps
                // its current state and no RefreshMessage is sent, so the user can press refresh
                // again once connected.
                this.InvokeOnMainThread(() => {
                    this.DialogService.ShowSlidingBox(this.SharedTextSource.GetText("InformationHeader"), this.SharedTextSource.GetText("NoneInternet"));
                });
            }
        }

        /// <summary>
        /// The setters of this and every other section property have no equality check, so
        /// assigning the same instance again still raises PropertyChanged, and a bound view treats
        /// it as a change.
        /// </summary>
        public MenuViewModel Menu
        {
            get
            {
                return this._menu;
            }
            set
            {
                this._menu = value;
                this.RaisePropertyChanged<MenuViewModel>(() => this.Menu);
            }
        }

        /// <summary>
        /// The backing fields from here down are written only through their setters, which
        /// Initialize calls once per section.
        /// </summary>
        private AccountViewModel _account;
        public AccountViewModel Account
        {
            get
            {
                return this._account;
            }
            set
            {
                this._account = value;
                this.RaisePropertyChanged<AccountViewModel>(() => this.Account);
            }
        }

        private AddressViewModel _address;
        public AddressViewModel Address
        {
            get
            {
                return this._address;
            }
            set
            {
                this._address = value;
                this.RaisePropertyChanged<AddressViewModel>(() => this.Address);
            }
        }

        private AllowAccountViewModel _allowAccount;
        public AllowAccountViewModel AllowAccount
        {
            get
            {
                return this._allowAccount;
            }
            set
            {
                this._allowAccount = value;
                this.RaisePropertyChanged<AllowAccountViewModel>(() => this.AllowAccount);
            }
        }

        private ContactViewModel _contact;
        public ContactViewModel Contact
        {
            get
            {
                return this._contact;
            }
            set
            {
                this._contact = value;
                this.RaisePropertyChanged<ContactViewModel>(() => this.Contact);
            }
        }

        private CurrentBalanceViewModel _currentBalance;
        public CurrentBalanceViewModel CurrentBalance
        {
            get
            {
                return this._currentBalance;
            }
            set
            {
                this._currentBalance = value;
                this.RaisePropertyChanged<CurrentBalanceViewModel>(() => this.CurrentBalance);
            }
        }

        private FromParcelViewModel _fromParcel;
        public FromParcelViewModel FromParcel
        {
            get
            {
                return this._fromParcel;
            }
            set
            {
                this._fromParcel = value;
                this.RaisePropertyChanged<FromParcelViewModel>(() => this.FromParcel);
            }
        }

        private GiftsViewModel _gifts;
        public GiftsViewModel Gifts
        {
            get
            {
                return this._gifts;
            }
            set
            {
                this._gifts = value;
                this.RaisePropertyChanged<GiftsViewModel>(() => this.Gifts);
            }
        }

        private HelpViewModel _help;
        public HelpViewModel Help
        {
            get
            {
                return this._help;
            }
            set
            {
                this._help = value;
                this.RaisePropertyChanged<HelpViewModel>(() => this.Help);
            }
        }

        /// <summary>
        /// Like every section property it has a public setter, so code outside Initialize can
        /// replace the instance, and views bound to it follow through the PropertyChanged raised
        /// below.
        /// </summary>
        private MapSearchViewModel _mapSearch;
        public MapSearchViewModel MapSearch
        {
            get
            {
                return this._mapSearch;
            }
            set
            {
                this._mapSearch = value;
                this.RaisePropertyChanged<MapSearchViewModel>(() => this.MapSearch);
            }
        }

        private NewsViewModel _news;
        public NewsViewModel News
        {
            get
            {
                return this._news;
            }
            set
            {
                this._news = value;
                this.RaisePropertyChanged<NewsViewModel>(() => this.News);
            }
        }

        private OrdersGiftViewModel _ordersGift;
        public OrdersGiftViewModel OrdersGift
        {
            get
            {
                return this._ordersGift;
            }
            set
            {
                this._ordersGift = value;
                this.RaisePropertyChanged<OrdersGiftViewModel>(() => this.OrdersGift);
            }
        }

        private ProvisionsViewModel _provisions;
        public ProvisionsViewModel Provisions
        {
            get
            {
                return this._provisions;
            }
            set
            {
                this._provisions = value;
                this.RaisePropertyChanged<ProvisionsViewModel>(() => this.Provisions);
            }
        }

        private ShippingCalculatorViewModel _shippingCalculator;
        public ShippingCalculatorViewModel ShippingCalculator
        {
            get
            {
                return this._shippingCalculator;
            }
            set
            {
                this._shippingCalculator = value;
                this.RaisePropertyChanged<ShippingCalculatorViewModel>(() => this.ShippingCalculator);
            }
        }

        private ToParcelViewModel _toParcel;
        public ToParcelViewModel ToParcel
        {
            get
            {
                return this._toParcel;
            }
            set
            {
                this._toParcel = value;
                this.RaisePropertyChanged<ToParcelViewModel>(() => this.ToParcel);
            }
        }

        /// <summary>
        /// Last section assigned by Initialize, so its PropertyChanged is the final notification
        /// raised before the constructor starts subscribing to messages.
        /// </summary>
        private TrackAndTraceViewModel _trackAndTrace;
        public TrackAndTraceViewModel TrackAndTrace
        {
            get
            {
                return this._trackAndTrace;
            }
            set
            {
                this._trackAndTrace = value;
                this.RaisePropertyChanged<TrackAndTraceViewModel>(() => this.TrackAndTrace);
            }
        }

    }
}
