/*
 * Shows the signed-in user's name and point balance fetched from the service. A RefreshMessage
 * reloads at once. A CurrentBalanceMessage reloads only when the network is available; otherwise
 * it publishes a message so a refresh button can be shown. GetCurrentBalance writes Name and Point
 * from the response and hides the progress bar on the main thread in every branch.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using System;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class CurrentBalanceViewModel : MainViewModel
    {
        /// <summary>
        /// Tokens are kept in fields so the messenger subscriptions stay alive for the life of this
        /// view model.
        /// </summary>
        MvxSubscriptionToken _refreshToken;
        MvxSubscriptionToken _getToken;

        public CurrentBalanceViewModel(IViewModelParams param)
            : base(param)
        {
            SubscriptionMessage();
        }

        void SubscriptionMessage()
        {
            _refreshToken = MessengerService.Subscribe<RefreshMessage>((message) =>
            {
                // A refresh reloads without the network check used for CurrentBalanceMessage.
                GetCurrentBalance();
            });

            _getToken = MessengerService.Subscribe<CurrentBalanceMessage>((message) =>
            {
                if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
                {
                    GetCurrentBalance();
                }
                else
                {
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
            });
        }

        /// <summary>
        /// Requests the balance for the saved user id. The callback receives a success flag, the
        /// response and a status text.
        /// </summary>
        void GetCurrentBalance()
        {
            var userHelper = new UserHelper { UserId = Brirodor.Core.Services.Settings.SaveUser.UserId };
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            BrirodorServiceSingleton.Instance.Service.GetBalance(userHelper, (b, data, balanceStatus) =>
            {
                if (b)
                {
                    if (data != null)
                    {
                        Name = data.name;
                        Point = data.points;

                        // Falls back to the saved user name when the service returns a null or
                        // empty name.
                        if (String.IsNullOrEmpty(Name))
                        {
                            Name = Brirodor.Core.Services.Settings.SaveUser.UserName;
                        }
                    }

                    InvokeOnMainThread(() =>
                    {
                        DialogService.HideProgressBar();
                    });
                    return;
                }

                // Point is reset to 0 only when a status text came back without data. Other
                // failures keep the previous Point and show nothing.
                if (String.IsNullOrEmpty(balanceStatus) == false && data == null)
                {
                    InvokeOnMainThread(() =>
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), balanceStatus);
                    });
                    Point = 0;
                }

                InvokeOnMainThread(() =>
                {
                    DialogService.HideProgressBar();
                });

            });
        }

        #region Property

        string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(() => Name);
            }
        }

        int _point;
        /// <summary>
        /// A bound balance value that raises a change notification on each set, including a reset
        /// to 0.
        /// </summary>
        public int Point
        {
            get
            {
                return _point;
            }
            set
            {
                _point = value;
                RaisePropertyChanged(() => Point);
            }
        }

        #endregion Property
    }
}
