/*
 * Loads the signed-in user's incoming parcels for the dashboard through the GetParcel that the
 * class inherits. The constructor subscribes to refresh and to-parcel messages and then fills in
 * the request's user and direction. Both handlers read the same RegisteredParcels object when a
 * message arrives, so they send whatever user and direction it holds at that moment.
 */
using System;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
	public class ToParcelViewModel : ParcelBaseViewModel
	{
		MvxSubscriptionToken _refreshToken;
		MvxSubscriptionToken _getToken;

		public ToParcelViewModel(IViewModelParams param)
			: base(param)
		{
			SubscriptionMessage();
			RegisteredParcels.UserId = Settings.SaveUser.UserId;
			// Direction 2 selects incoming parcels; track and trace uses 3 on its own request
			// object.
			RegisteredParcels.Direction = 2;
		}

		void SubscriptionMessage()
		{
			_refreshToken = MessengerService.Subscribe<RefreshMessage>(msg => GetParcel(RegisteredParcels));
			_getToken = MessengerService.Subscribe<ToParcelMessage>(msg =>
				{
					switch (NetworkService.CheckInternet())
					{
						case NetworkEnum.Available:
							GetParcel(RegisteredParcels);
							break;
						default:
							// With no connection no request is made; instead the view is asked to
							// show a refresh button.
							MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
							break;
					}
				});
		}
	}
}
