/*
 * Lists parcels for the signed-in user through the parcel loading of its base class. The
 * constructor subscribes to messages, then fills RegisteredParcels with the saved user id and a
 * Direction of 1. Each handler passes that same object to GetParcel when its message arrives.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.Services;
using Brirodor.Core.ViewModels.Bases;
using System;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class FromParcelViewModel : ParcelBaseViewModel
    {
        MvxSubscriptionToken _refreshToken;
        MvxSubscriptionToken _getToken;

        public FromParcelViewModel(IViewModelParams param) : base(param)
        {
            SubscriptionMessage();
            RegisteredParcels.UserId = Brirodor.Core.Services.Settings.SaveUser.UserId;
            RegisteredParcels.Direction = 1;
        }

        void SubscriptionMessage()
        {
            _refreshToken = MessengerService.Subscribe<RefreshMessage>((message) =>
            {
                // A refresh loads without a network check, unlike FromParcelMessage.
                GetParcel(RegisteredParcels);
            });

            _getToken = MessengerService.Subscribe<FromParcelMessage>((message) =>
            {
                // Loads only when there is a connection; otherwise a message asks for the refresh
                // button to be shown.
                if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
                {
                    GetParcel(RegisteredParcels);
                }
                else
                {
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
            });
        }
    }
}
