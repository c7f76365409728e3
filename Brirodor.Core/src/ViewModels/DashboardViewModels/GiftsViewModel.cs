/*
 * Loads the gift catalogue through the shared service and splits it into two bindable lists: items
 * with Type "1" and all others. A refresh message starts a load directly, while a gift message
 * first checks connectivity and otherwise asks for the refresh button to be shown. After the list
 * arrives, the image names of every item are sent in a second call. The returned images are stored
 * in settings, and then both lists are recreated so bound views update. Selecting an item
 * serializes it to JSON and opens the detail view model with it.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Messages;
using Brirodor.Core.Services;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class GiftsViewModel : MainViewModel
    {
        /// <summary>
        /// MvvmCross messenger subscriptions are weak by default, so this token must stay
        /// referenced or the refresh subscription can end.
        /// </summary>
        MvxSubscriptionToken _refreshToken;

        public GiftsViewModel(IViewModelParams param)
            : base(param)
        {
            // Subscribing here means no list is loaded until a refresh or gift message arrives.
            SubscriptionMessage();
        }

        private void SubscriptionMessage()
        {
            _refreshToken = MessengerService.Subscribe<RefreshMessage>(message =>
            {
                GetGiftList();
            });

            _getToken = MessengerService.Subscribe<GiftMessage>(message =>
            {
                // With no connection the load is skipped and the refresh button is requested, so
                // the user can retry.
                if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
                    GetGiftList();
                else
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
            });
        }

        private void GetGiftList()
        {
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            // The callback receives a success flag, the response and a status text; the progress
            // bar shown above is hidden on every path through it.
            BrirodorServiceSingleton.Instance.Service.GetGiftList((b, data, giftStatus) =>
            {
                if (b)
                {
                    if (data != null)
                    {
                        // Fresh collections replace the previous ones, so a reload never mixes old
                        // items with new ones.
                        GiftList = new TrulyObservableCollection<GiftItem>();
                        ServiceList = new TrulyObservableCollection<GiftItem>();
                        var imgList = new List<string>();

                        if (data.listData != null)
                        {
                            foreach (var item in data.listData)
                            {
                                // Any Type other than "1", null included, sends the item to
                                // ServiceList; both branches collect the list and form image
                                // names.
                                if (item.Type == "1")
                                {
                                    GiftList.Add(item);
                                    imgList.Add(item.ListImg);
                                    imgList.Add(item.FormImg);
                                }
                                else
                                {
                                    ServiceList.Add(item);
                                    imgList.Add(item.ListImg);
                                    imgList.Add(item.FormImg);
                                }
                            }
                        }

                        var listHelper = new GetImageListHelper { Images = imgList };
                        // Two names are added per item, so the image call is skipped only when
                        // listData is null or empty.
                        if (listHelper.Images.Count > 0)
                            BrirodorServiceSingleton.Instance.Service.GetImageList(listHelper, (b1, imagesData, imagesStatus) =>
                            {
                                if (b1)
                                {
                                    Settings.SaveImageItems = imagesData.images;
                                    // Rebuilding both lists from their own contents raises
                                    // property changed again, after the images have been saved.
                                    GiftList = new TrulyObservableCollection<GiftItem>(GiftList);
                                    ServiceList = new TrulyObservableCollection<GiftItem>(ServiceList);
                                }
                                InvokeOnMainThread(() => DialogService.HideProgressBar());
                            });
                        else
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                    }
                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
                else
                {
                    // A failure with a status text and no data shows that text and empties any
                    // non-empty list; any other failure keeps the current lists.
                    if (!string.IsNullOrEmpty(giftStatus) && data == null)
                    {
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), giftStatus));
                        if (GiftList != null && GiftList.Count != 0)
                            GiftList = new TrulyObservableCollection<GiftItem>();

                        if (ServiceList != null && ServiceList.Count != 0)
                            ServiceList = new TrulyObservableCollection<GiftItem>();
                    }
                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
            });
        }

        public MvxCommand<GiftItem> SelectedGiftItemCommand
        {
            // A new command wrapping the same handler is created on each read.
            get { return new MvxCommand<GiftItem>(SelectedGiftItemExecute); }
        }
        void SelectedGiftItemExecute(GiftItem item)
        {
            // The selection is stored even when it is null, but navigation happens only for a real
            // item.
            SelectedGiftItem = item;

            if (item != null)
            {
                // The item travels as a JSON string under the key gift, since navigation
                // parameters carry simple values.
                var value = JsonConvert.SerializeObject(item);
                ShowViewModel<GiftOrServiceDetailViewModel>(new { gift = value });
            }
        }

        #region Properties

        private double _points;

        public double Points
        {
            get { return _points; }
            set
            {
                _points = value;
                RaisePropertyChanged(() => Points);
            }
        }

        /// <summary>
        /// Holds the gift-message subscription and is kept for the same reason as _refreshToken.
        /// </summary>
        MvxSubscriptionToken _getToken;

        private GiftItem _selectedGiftItem;
        public GiftItem SelectedGiftItem
        {
            get { return _selectedGiftItem; }
            set
            {
                _selectedGiftItem = value;
                RaisePropertyChanged(() => SelectedGiftItem);
            }
        }

        /// <summary>
        /// Only assigning the property raises a change notification; items added to the collection
        /// do not go through this setter.
        /// </summary>
        private TrulyObservableCollection<GiftItem> _giftList;
        public TrulyObservableCollection<GiftItem> GiftList
        {
            get { return _giftList; }
            set
            {
                _giftList = value;
                RaisePropertyChanged(() => GiftList);
            }
        }

        private TrulyObservableCollection<GiftItem> _serviceList;
        public TrulyObservableCollection<GiftItem> ServiceList
        {
            get { return _serviceList; }
            set
            {
                _serviceList = value;
                RaisePropertyChanged(() => ServiceList);
            }
        }

        #endregion
    }
}
