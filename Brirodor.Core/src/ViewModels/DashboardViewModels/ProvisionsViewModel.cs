/*
 * Lists the user's parcels from the remote service and opens a parcel's details after the user
 * passes a password prompt. A refresh message, or a provision message while online, runs
 * GetProvisionsList, which fills ParcelList on success and empties it on failure. Choosing a
 * parcel runs SelectedParcelItemExecute: it shows a password box, requests that parcel's data with
 * the stored parcel password, and on success stores the parcel id in Settings before navigating to
 * DetailsProvisionsViewModel. The progress bar and message boxes go through DialogService, with
 * the calls made inside service callbacks marshalled by InvokeOnMainThread.
 */
using System;
using System.Collections.ObjectModel;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class ProvisionsViewModel : MainViewModel
    {
        /// <summary>
        /// The token fields keep the messenger subscriptions alive for as long as this model
        /// exists.
        /// </summary>
        private MvxSubscriptionToken _refreshToken, _getToken;
        private ObservableCollection<FdsParcelItem> _parcelList;

        public ProvisionsViewModel(IViewModelParams param)
            : base(param)
        {
            // ParcelList is not created here and stays null until the first successful load, which
            // is why the failure path tests it before clearing.
            SubscriptionMessage();
        }

        private void SubscriptionMessage()
        {
            _refreshToken = MessengerService.Subscribe<RefreshMessage>(message => GetProvisionsList());
            _getToken = MessengerService.Subscribe<ProvisionMessage>(message =>
            {
                if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
                {
                    GetProvisionsList();
                }
                else
                {
                    // When offline nothing is requested; the view is told to show its refresh
                    // button so the user can retry.
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
            });
        }

        private void GetProvisionsList()
        {
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            var user = new ServiceModels.Request.UserHelper { UserId = Settings.SaveUser.UserId };
           
            BrirodorServiceSingleton.Instance.Service.GetFdsParcels(user, (b, data, parcelStatus) =>
            {
                if (b)
                {
                    // Success
                    if (data != null)
                    {
                        // Replaces the collection in one step; a success with null data leaves the
                        // previous list in place.
                        ParcelList = new ObservableCollection<FdsParcelItem>(data.fdsparcels);
                        // ReSharper disable once PossibleNullReferenceException
                        InvokeOnMainThread(()=> DialogService.HideProgressBar());
                    }
                    // ReSharper disable once PossibleNullReferenceException
                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
                else
                {
                    // Fail
                    if (!string.IsNullOrEmpty(parcelStatus) && data == null)
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), parcelStatus));
                    }
                    // On any failure the visible list is emptied, unless no list has been loaded
                    // yet.
                    if (ParcelList != null) InvokeOnMainThread(() => ParcelList.Clear());
                    // ReSharper disable once PossibleNullReferenceException
                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
            });
        }

        public MvxCommand<FdsParcelItem> SelectedParcelItemCommand
        {
            // Each read builds a new command instance around SelectedParcelItemExecute.
            get { return new MvxCommand<FdsParcelItem>(SelectedParcelItemExecute); }
        }

        private void SelectedParcelItemExecute(FdsParcelItem item)
        {
            if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
            {
                // The password box is shown only when online; a null item, or a box closed with b
                // false, sends no request.
                var model = ViewModelFinder.Instance.GetViewModel<PasswordViewModel>(false);
                DialogService.ShowPasswordBox(model, b =>
                {
                    if (b && item != null)
                    {
                        DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                        // The request combines the user id, the tapped parcel's PclId and the
                        // password held in Settings.SaveParcelPassword.
                        var parameter = new ServiceModels.Request.GetFdsPclsDatasHelper
                        {
                            UserId = Settings.SaveUser.UserId,
                            PclId = item.PclId,
                            Fdspwd = Settings.SaveParcelPassword
                        };
                        BrirodorServiceSingleton.Instance.Service.GetFdsPclsData(parameter, (b1, data, parcelStatus) =>
                        {
                            if (b1)
                            {
                                // Success
                                if (data != null)
                                {
                                    // The id is saved before navigating because ShowViewModel is
                                    // called without parameters; the fetched data itself is not
                                    // passed on.
                                    Settings.SavePclId = item.PclId;
                                    ShowViewModel<DetailsProvisionsViewModel>();
                                    // ReSharper disable once PossibleNullReferenceException
                                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                                }
                                // ReSharper disable once PossibleNullReferenceException
                                InvokeOnMainThread(() => DialogService.HideProgressBar());
                            }
                            else
                            {
                                // Fail
                                if (!string.IsNullOrEmpty(parcelStatus) && data == null)
                                {
                                    // ReSharper disable once PossibleNullReferenceException
                                    InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                        parcelStatus));
                                }

                                // ReSharper disable once PossibleNullReferenceException
                                InvokeOnMainThread(() => DialogService.HideProgressBar());
                            }
                        });
                    }
                });
            }
            else
            {
                // Offline taps get a no-internet box instead of the password prompt.
                InvokeOnMainThread(()=>DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet")));
            }
        }

        public ObservableCollection<FdsParcelItem> ParcelList
        {
            get { return _parcelList; }
            set
            {
                _parcelList = value;
                RaisePropertyChanged(() => ParcelList);
            }
        }
    }
}
