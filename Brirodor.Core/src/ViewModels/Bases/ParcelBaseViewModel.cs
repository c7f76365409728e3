/*
 * Loads the user's registered parcels through the service singleton into a bindable list, shows a
 * progress bar while the request runs and hides it on each callback path. RegisteredParcels is the
 * shared request object: GetParcel sends it, rating copies its Direction, and the new-parcel
 * command passes it on as JSON. A successful rating reloads the list with the same request, so the
 * rating callback leads back into GetParcel. When a load with Direction All returns data, a copy
 * is also kept in a static list shared by all instances.
 */
using System.Collections.ObjectModel;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.PopupViewModels;
using Newtonsoft.Json;

namespace Brirodor.Core.ViewModels.Bases
{
    public class ParcelBaseViewModel : MainViewModel
    {
        #region Vars

        private ObservableCollection<ParcelItem> _parcelList;
        private GetRegisteredParcelsHelper _registeredParcels;
        #endregion Vars

        #region Static vars
         /// <summary>
         /// Shared by all instances; it stays null until a successful load with Direction All
         /// returns data, and each such load replaces it.
         /// </summary>
         public static ObservableCollection<ParcelItem> AllTrackAndTraceList;
        #endregion Static vars

        #region Constructor

        public ParcelBaseViewModel(IViewModelParams param)
            : base(param)
        {
			// Starts with a default request; the RegisteredParcels setter can replace it before
			// GetParcel or rating use it.
			_registeredParcels = new GetRegisteredParcelsHelper();	
        }

        #endregion Constructor

        #region Service

        /// <summary>
        /// The callback gets a success flag, the data and a status text. On success with data, the
        /// list is replaced; on success with null data, the list is left unchanged. On failure, the
        /// status is shown only when it is non-empty and data is null, and the list is then
        /// cleared.
        /// </summary>
        public void GetParcel(GetRegisteredParcelsHelper registeredParcels)
        {
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            BrirodorServiceSingleton.Instance.Service.GetRegisteredParcels(registeredParcels,
                (b, data, parcelStatus) =>
                {
                    if (b)
                    {
                        if (data != null)
                        {
                            ParcelList = new ObservableCollection<ParcelItem>(data.parcels);

                            RaisePropertyChanged(() => ParcelList);

                            // Direction is stored as an int, so the enum is cast for the
                            // comparison.
                            if (registeredParcels.Direction == (int) RegisteredParcelDirectionEnum.All)
                            {
                                AllTrackAndTraceList = new ObservableCollection<ParcelItem>(data.parcels);
                            }
                        }

                        InvokeOnMainThread((() => DialogService.HideProgressBar()));
                        return;
                    }

                    if (!string.IsNullOrEmpty(parcelStatus) && data == null)
                    {
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), parcelStatus));
                    }

                    // The null check covers a failure that arrives before any load has ever filled
                    // the list.
                    InvokeOnMainThread(() => ParcelList?.Clear());

                    InvokeOnMainThread((() => DialogService.HideProgressBar()));
                });
        }

        /// <summary>
        /// With no connection, only the message is shown and no request is sent. All request fields
        /// are sent as strings. Direction comes from RegisteredParcels, so the rating uses the same
        /// direction as the list currently shown.
        /// </summary>
        private void RateExecute(ParcelItem item, int rateNumber)
        {
            if (NetworkService.CheckInternet() == NetworkEnum.None)
            {
                InvokeOnMainThread(() =>
                    DialogService.ShowSlidingBox(
                        SharedTextSource.GetText("InformationHeader"),
                        SharedTextSource.GetText("NoneInternet")));

                return;
            }

            // Reads Settings.SaveUser.UserId; after Logout this is the empty UserModel's value.
            var rateRequest = new RateParcelHelper()
            {
                UserId = Core.Services.Settings.SaveUser.UserId.ToString(),
                Direction = RegisteredParcels.Direction.ToString(),
                PclId = item.PclId,
                Rating = rateNumber.ToString()
            };

            BrirodorServiceSingleton.Instance.Service.RateParcel(rateRequest, (b, data, rateStatus) =>
            {
                if (!b)
                {
                    if (!string.IsNullOrEmpty(rateStatus) && data == null)
                    {
                        InvokeOnMainThread(() =>
                            DialogService.ShowSlidingBox(
                                SharedTextSource.GetText("InformationHeader"),
                               rateStatus));
                    }

                    return;
                }

                // On success with null data, nothing is shown and no reload happens. Otherwise the
                // server's message is shown and the list is reloaded with the current request.
                if (data != null)
                {
                    InvokeOnMainThread(() =>
                        DialogService.ShowSlidingBox(
                            SharedTextSource.GetText("InformationHeader"),
                            data.message));

                    GetParcel(RegisteredParcels);
                }
            });
        }
        #endregion Service

        #region New

        /// <summary>
        /// Each read creates a new command object.
        /// </summary>
        public MvxCommand NewCommand
        {
            get
            {
                return new MvxCommand(NewExecute);
            }
        }

        private void NewExecute()
        {
            // The current request is sent as JSON, because navigation parameters are passed as
            // simple values; AddNewParcelViewModel reads it back from the "parcel"
            // field.
            var jsonParcels = JsonConvert.SerializeObject(RegisteredParcels);
            ShowViewModel<AddNewParcelViewModel>(new { parcel = jsonParcels });
        }

        #endregion

        #region SelectedParcel
        /// <summary>
        /// Each read creates a new command that runs SelectedParcelExecute with the tapped item.
        /// </summary>
        public MvxCommand<ParcelItem> SelectedParcelCommand => new MvxCommand<ParcelItem>(SelectedParcelExecute);

        private void SelectedParcelExecute(ParcelItem item)
        {
            // The rating is sent only when the box reports confirmation (b true) with the chosen
            // rating number.
            DialogService.ShowRatingBox(
                        item,
                        (b, rating) =>
                        {
                            if (b)
                            {
                                RateExecute(item, rating);
                            }
                        },
                        SharedTextSource.GetText("RatingHeader"),
                        SharedTextSource.GetText("RatingText"),
                        SharedTextSource.GetText("RatingButtonText"),
                        SharedTextSource.GetText("CancelButtonText"));
        }

        #endregion SelectedParcel

        #region Property

        /// <summary>
		/// Csomaglista
		/// </summary>  
		public ObservableCollection<ParcelItem> ParcelList
		{
			get{ return _parcelList;}

			// Raises PropertyChanged on every set, including when a new collection replaces the
			// old one.
			set{ _parcelList = value;
				RaisePropertyChanged(() => ParcelList);}
		}

		/// <summary>
		/// Küldés szerviznek
		/// </summary>
		public GetRegisteredParcelsHelper RegisteredParcels
		{
			get{ return _registeredParcels;}

			// Replacing the request changes what later GetParcel, rating reloads and NewCommand
			// use.
			set {
                _registeredParcels = value;
                RaisePropertyChanged(() => RegisteredParcels);
            }
		}
		#endregion Property
    }
}
