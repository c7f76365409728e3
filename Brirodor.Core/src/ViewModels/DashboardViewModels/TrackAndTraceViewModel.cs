/*
 * Lists the signed-in user's parcels in every direction and opens the track-and-trace details of
 * one parcel, which is either picked from the list or typed as a search. RefreshMessage and
 * TrackAndTraceMessage reload the list through the inherited GetParcel. Search and selection both
 * check the network and then call GetTtData. GetTtData asks the service for that parcel's data and
 * passes the result, serialized to JSON, to DetailsTrackAndTraceViewModel.
 */
using System;
using System.Threading.Tasks;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;
using Newtonsoft.Json;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
	public class TrackAndTraceViewModel : ParcelBaseViewModel
	{
		/// <summary>
		/// The tokens are kept in fields because the MvvmCross messenger drops a subscription once
		/// its token is collected.
		/// </summary>
		MvxSubscriptionToken _refreshToken;
		MvxSubscriptionToken _getToken;
		string _searchText;
		TtData _trackTraceItem;

		public TrackAndTraceViewModel(IViewModelParams param)
			: base(param)
		{
			SubscriptionMessage();
			RegisteredParcels.UserId = Settings.SaveUser.UserId;
			RegisteredParcels.Direction = (int) RegisteredParcelDirectionEnum.All;
		}

		void SubscriptionMessage()
		{
			_refreshToken = MessengerService.Subscribe<RefreshMessage>(msg => GetParcel(RegisteredParcels));
			_getToken = MessengerService.Subscribe<TrackAndTraceMessage>(msg =>
				{
					switch (NetworkService.CheckInternet())
					{
						case NetworkEnum.Available:
							GetParcel(RegisteredParcels);
							break;
						default:
							MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
							break;
					}
				});
		}

		public MvxCommand SearchCommand
		{
			// Each read of the property builds a new command, so the binding holds whichever
			// instance it read.
			get { return new MvxCommand(SearchExecute); }
		}

		void SearchExecute()
		{
			switch (NetworkService.CheckInternet())
			{
				case NetworkEnum.Available:
					// An empty search sends no request here, because the SearchText setter already
					// restores the full list in that case.
					if (!string.IsNullOrEmpty(SearchText))
						GetTtData(SearchText);
					break;
				default:
					InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet")));
					break;
			}
		}

		void GetTtData(string pclId)
		{
			// Only iOS shows a progress bar, and every branch of the callback hides it on iOS
			// only.
			if (CurrentPlatform == PlatformEnum.Ios)
				DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
			
			// The request pairs the saved user's id with the parcel id, which is either typed or
			// taken from the selected item.
			var body = new GetFdsPclsDatasHelper { UserId = Settings.SaveUser.UserId, PclId = pclId };

			BrirodorServiceSingleton.Instance.Service.GetTtData(body, (b, data, parcelStatus) =>
				{
					if (b)
					{
						// On success with null data no message is shown and, on iOS, the progress
						// bar is hidden.
						if (data != null)
						{
							TrackTraceItem = data;
							// Serializing and navigating run on a thread-pool task, so the
							// callback returns at once; the progress bar is hidden only after
							// navigation has been requested.
							Task.Run(() =>
								{
									var jsonString = JsonConvert.SerializeObject(TrackTraceItem);
									// The details view model receives the item as a JSON string
									// under the parameter name tt.
									ShowViewModel<DetailsTrackAndTraceViewModel>(new { tt = jsonString });
									if (CurrentPlatform == PlatformEnum.Ios)
										DialogService.HideProgressBar();
								});
						}
						else if (CurrentPlatform == PlatformEnum.Ios)
							DialogService.HideProgressBar();
					}
					else
					{
						// A failure shows the service's status text only when that text is
						// non-empty and no data came back; otherwise the call ends without a
						// message.
						if (!string.IsNullOrEmpty(parcelStatus) && data == null)
							DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), parcelStatus);

						if (CurrentPlatform == PlatformEnum.Ios)
							DialogService.HideProgressBar();
					}
				});
		}

		public MvxCommand ClearCommand
		{
			get { return new MvxCommand(ClearExecute); }
		}

		void ClearExecute()
		{
			// Puts the full AllTrackAndTraceList back in place of the current ParcelList.
			ParcelList = AllTrackAndTraceList;
		}

		public MvxCommand<ParcelItem> SelectedParcelItemCommand
		{
			get { return new MvxCommand<ParcelItem>(SelectedParcelItemExecute); }
		}

		void SelectedParcelItemExecute(ParcelItem item)
		{
			switch (NetworkService.CheckInternet())
			{
				case NetworkEnum.Available:
					// A null selection is ignored; a selected item is looked up by its PclId, just
					// as a typed search is.
					if (item != null)
						GetTtData(item.PclId);
					break;
				default:
					InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet")));
					break;
			}
		}

		public string SearchText
		{
			get { return _searchText; }
			set
			{
				_searchText = value;
				// Emptying the text resets the list before SearchText's change is raised.
				if (string.IsNullOrEmpty(value))
					ClearExecute();
				RaisePropertyChanged(() => SearchText);
			}
		}

		public TtData TrackTraceItem
		{
			get { return _trackTraceItem; }
			set
			{
				_trackTraceItem = value;
				RaisePropertyChanged(() => TrackTraceItem);
			}
		}
	}
}
