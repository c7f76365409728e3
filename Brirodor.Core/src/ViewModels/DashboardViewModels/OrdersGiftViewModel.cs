/*
 * Keeps a bindable list of the signed-in user's orders and reloads it from the remote service when
 * a refresh message or an order-gift message arrives. Both messages lead to GetList, which shows a
 * progress bar and asks the service singleton for the orders of Settings.SaveUser.UserId. Its
 * callback then either swaps in a new collection or shows the status text the service returned. An
 * order-gift message checks connectivity first and, when offline, asks the view to show its
 * refresh button instead of loading.
 */
using System;
using System.Collections.ObjectModel;
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class OrdersGiftViewModel : MainViewModel
    {
        /// <summary>
        /// Holding the tokens keeps both subscriptions alive, because the MvvmCross messenger drops
        /// a subscription once its token is garbage collected.
        /// </summary>
        private MvxSubscriptionToken _refreshToken, _getToken;
        private ObservableCollection<OrderItem> _orderList;

        public OrdersGiftViewModel(IViewModelParams param)
            : base(param)
        {
            SubscriptionMessage();
            // Starts with an empty collection so bindings never see null before the first load.
            OrderList = new ObservableCollection<OrderItem>();
        }

        private void SubscriptionMessage()
        {
            // A refresh message reloads at once, without the connectivity check that the
            // order-gift handler makes.
            _refreshToken = MessengerService.Subscribe<RefreshMessage>(message => GetList());
            _getToken = MessengerService.Subscribe<OrderGiftMessage>(message =>
            {
                if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
                {
                    GetList();
                }
                else
                {
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
            });
        }

        private void GetList()
        {
            var user = new ServiceModels.Request.UserHelper {UserId = Settings.SaveUser.UserId};
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            BrirodorServiceSingleton.Instance.Service.GetOrderList(user, (b, data, orderStatus) =>
            {
                if (b)
                {
                    // Success
                    if (data != null)
                    {
                        // Replaces the whole collection, so the view is updated through one
                        // OrderList change notification rather than per-item events; a success
                        // with null data keeps the previous list.
                        OrderList = new ObservableCollection<OrderItem>(data.orders);
                    }
                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
                else
                {
                    // Fail
                    if (!string.IsNullOrEmpty(orderStatus) && data == null)
                    {
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), orderStatus));
                    }
                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
            });
        }

        public ObservableCollection<OrderItem> OrderList
        {
            get { return _orderList; }
            set
            {
                _orderList = value;
                RaisePropertyChanged(() => OrderList);
            }
        }
    }
}
