/*
 * Drives a map-and-list screen for picking a parcel pickup point. GetMapSearchList fetches shops
 * of type "1" or "2" from the service and fills three collections from one response: MapSearchList
 * for the list, MapList for map pin lookups, and the static _allMapSearchItems master copy.
 * SearchText, SearchCommand, ClearCommand and AutoCompletedSearchText filter from or restore that
 * master copy. Fetches are started by messenger messages and by selector changes, and list and map
 * taps set PclShop or MapPclShop, each clearing the other. SelectParcelShopCommand then saves
 * whichever one is set to Settings.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class MapSearchViewModel : MainViewModel
    {
        #region Constructor

        /// <summary>
        /// Static, so every instance of this view model shares the last loaded shop list, and each
        /// successful fetch replaces it. It stays null until the first fetch succeeds.
        /// </summary>
        private static TrulyObservableCollection<PclShopItem> _allMapSearchItems;

        /// <summary>
        /// The subscriptions use weak references, so the tokens are held in fields to keep each
        /// subscription alive for as long as this view model lives.
        /// </summary>
        private MvxSubscriptionToken _refreshToken;
        private MvxSubscriptionToken _getToken;

        private TrulyObservableCollection<PclShopItem> _mapSearchList;
        private TrulyObservableCollection<PclShopItem> _mapList;
        private string _searchText;
        private PclShopItem _pclShop;
        private PclShopItem _mapPclShop;
        private bool _isVisibleDetails;
        private string _autoCompletedSearchText;
        private TrulyObservableCollection<PclShopItem> _autoCompletedMapSearchList;
        private bool _isVisibleSelector;
        private ObservableCollection<SelectorEnum> _selectorList;
        private SelectorEnum _selectedSelector;

        /// <summary>
        /// Read only on Windows Phone, where it makes the first SelectedSelectorCommand call do
        /// nothing.
        /// </summary>
        private bool _isFirst = true;

        public MapSearchViewModel(IViewModelParams param)
            : base(param)
        {
            SubscriptionMessage();

            // Builds one entry per enum member in declaration order. Adding a member to the enum
            // adds a selector option, and anything other than ParcelShop fetches type "2".
            SelectorList = new ObservableCollection<SelectorEnum>(Enum.GetValues(typeof (SelectorEnum)).Cast<SelectorEnum>());
            // On iOS the first enum member is preselected and a change is raised; other platforms
            // leave SelectedSelector unset here.
            if (CurrentPlatform == PlatformEnum.Ios && SelectorList.Any())
            {
                SelectedSelector = SelectorList.FirstOrDefault();
            }

            // The selector becomes visible only when the call succeeds and reports a non-zero
            // pl_allowed. On failure IsVisibleSelector keeps its false default.
            BrirodorServiceSingleton.Instance.Service.GetParcellockerAllowed((b, data, allowedStatus) =>
            {
                if (b)
                {
                    IsVisibleSelector = data.message.pl_allowed != 0;
                }
            });
        }

        /// <summary>
        /// Both handlers always fetch type "1", whatever SelectedSelector currently holds.
        /// </summary>
        private void SubscriptionMessage()
        {
            _refreshToken = MessengerService.Subscribe<RefreshMessage>((message) =>
            {
                GetMapSearchList("1");
            }, MvxReference.Weak);
            _getToken = MessengerService.Subscribe<MapSearchMessage>((message) =>
            {
                // A MapSearchMessage fetches only when the network is available. Otherwise it asks
                // the view to show a refresh button and does not call the service.
                if (NetworkService.CheckInternet() == NetworkEnum.Available)
                {
                    GetMapSearchList("1");
                }
                else
                {
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
            }, MvxReference.Weak);
        }

        /// <summary>
        /// Shows a progress bar, requests the shops of the given type and, on success, rebuilds all
        /// three lists from the same response. The progress bar is hidden on every callback path,
        /// success or failure. On iOS showing the progress bar is marshalled to the main thread.
        /// </summary>
        private void GetMapSearchList(string pclShopType)
        {
            if (CurrentPlatform == PlatformEnum.Ios)
            {
                InvokeOnMainThread(() => DialogService.ShowProgressBar(SharedTextSource.GetText("Loading")));
            }
            else
            {
                DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            }

            BrirodorServiceSingleton.Instance.Service.GetPclShops(pclShopType, (b, data, listStatus) =>
            {
                if (b)
                {
                    if (data != null && data.pclshops != null)
                    {
                        // Three separate collections are built from one response, so filtering
                        // MapSearchList never shrinks the map pins in MapList or the master copy
                        // used to restore the list.
                        MapSearchList = new TrulyObservableCollection<PclShopItem>(data.pclshops);
                        MapList = new TrulyObservableCollection<PclShopItem>(data.pclshops);
                        _allMapSearchItems = new TrulyObservableCollection<PclShopItem>(data.pclshops);

                        // MapRefreshMessage goes out only when pclshops was present. A successful
                        // call without shops keeps the old lists and sends nothing.
                        if (CurrentPlatform == PlatformEnum.Ios)
                        {
                            InvokeOnMainThread(() => MessengerService.Publish(new MapRefreshMessage(this)));
                        }
                        else
                        {
                            MessengerService.Publish(new MapRefreshMessage(this));
                        }
                    }

                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
                else
                {
                    // An error box appears only when there is a status text and no data. A status
                    // equal to the argument-null message for a collection is replaced by the
                    // localized EmptyPclArray text, and any other status is shown as received.
                    if (!string.IsNullOrEmpty(listStatus) && data == null)
                    {
                        if (listStatus == "Argument cannot be null.\nParameter name: collection")
                        {
                            InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                SharedTextSource.GetText("EmptyPclArray")));
                        }
                        else
                        {
                            InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                listStatus));
                        }
                    }

                    InvokeOnMainThread(() => DialogService.HideProgressBar());
                }
            });
        }

        /// <summary>
        /// Folds accented letters so searches match with or without accents. For example, "Győr"
        /// and "gyor" both become "gyor". ő and ű keep their umlaut form instead, so "ő" matches
        /// "ö" but not "o". A null name counts as empty.
        /// </summary>
        private static string ToLowerName(string name)
        {
            return (name ?? string.Empty).ToLower().Replace("á", "a").Replace("é", "e").Replace("í", "i").Replace("ó", "o").Replace("ő", "ö").Replace("ű", "ü").Replace("ú", "u");
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of a command property builds a new MvxCommand around the same private method.
        /// </summary>
        public MvxCommand SelectParcelShopCommand
        {
            get
            {
                return new MvxCommand(SelectParcelShopExecute);
            }
        }

        /// <summary>
        /// A list selection wins over a map selection, though the select commands normally leave
        /// only one of PclShop and MapPclShop set. The chosen shop is stored in
        /// Settings.SaveParcelShopItem, and its Name is appended to the SelectedParcel text in the
        /// confirmation. With neither set, only the SelectParcel prompt appears.
        /// </summary>
        private void SelectParcelShopExecute()
        {
            if (PclShop != null)
            {
                Settings.SaveParcelShopItem = PclShop;
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                    SharedTextSource.GetText("SelectedParcel") + PclShop.Name));
            }
            else if (MapPclShop != null)
            {
                Settings.SaveParcelShopItem = MapPclShop;
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                    SharedTextSource.GetText("SelectedParcel") + MapPclShop.Name));
            }
            else
            {
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                    SharedTextSource.GetText("SelectParcel")));
            }
        }

        public MvxCommand ClearCommand
        {
            get
            {
                return new MvxCommand(ClearExecute);
            }
        }

        /// <summary>
        /// The three steps overlap. Setting SearchText to "" replaces MapSearchList with a fresh
        /// copy of the master list. Setting AutoCompletedSearchText to "" sets SearchText again,
        /// empties the suggestion list and publishes iOSRefreshSearchMessage.
        /// </summary>
        private void ClearExecute()
        {
            MapSearchList = _allMapSearchItems;
            SearchText = string.Empty;
            AutoCompletedSearchText = string.Empty;
        }

        public MvxCommand SearchCommand
        {
            get
            {
                return new MvxCommand(SearchExecute);
            }
        }

        /// <summary>
        /// A null or empty SearchText matches every shop; a shop's null Name, Address, City or
        /// ZipCode counts as empty.
        /// </summary>
        private void SearchExecute()
        {
            // Example: SearchText "Gyor" keeps a shop whose City is "Győr", because both sides
            // pass through ToLowerName. The four fields are joined with OR, so a match in any one
            // keeps the shop. The result is a new collection, and the master list is left
            // unchanged.
            if (CurrentPlatform == PlatformEnum.Ios)
            {
                Settings.isMapSearchIos = false;
            }

            MapSearchList =
                new TrulyObservableCollection<PclShopItem>(
                    _allMapSearchItems.Where(
                        x => ToLowerName(x.Name).Contains(ToLowerName(SearchText))
                            || ToLowerName(x.Address).Contains(ToLowerName(SearchText))
                            || ToLowerName(x.City).Contains(ToLowerName(SearchText))
                            || ToLowerName(x.ZipCode).Contains(ToLowerName(SearchText))));
        }

        public MvxCommand<SelectorEnum> SelectedSelectorCommand
        {
            get
            {
                return new MvxCommand<SelectorEnum>(SelectedSelectorExecute);
            }
        }

        /// <summary>
        /// On Windows Phone the first call only clears _isFirst and returns, so no fetch happens
        /// until the next selection. On iOS the picked item is also written to SelectedSelector,
        /// whose setter raises a change only when the value differs.
        /// </summary>
        private void SelectedSelectorExecute(SelectorEnum item)
        {
            if (CurrentPlatform == PlatformEnum.WindowsPhone)
            {
                if (_isFirst)
                {
                    _isFirst = false;
                    return;
                }
            }

            if (CurrentPlatform == PlatformEnum.Ios)
            {
                SelectedSelector = item;
            }

            // Any selector value other than ParcelShop requests type "2".
            GetMapSearchList(item == SelectorEnum.ParcelShop ? "1" : "2");
        }

        public MvxCommand<string> SelectedItemMapCommand
        {
            get
            {
                return new MvxCommand<string>(SelectedItemMapExecute);
            }
        }

        /// <summary>
        /// Looks the id up in MapList, the full unfiltered list, so map pins resolve even while a
        /// search is active. An unknown id changes nothing, and duplicate ids make SingleOrDefault
        /// throw. An empty id only recomputes IsVisibleDetails from the current MapPclShop, so
        /// details show again if a pin was tapped before.
        /// </summary>
        private void SelectedItemMapExecute(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                var pclShop = MapList.SingleOrDefault(x => x.pclshopid == item);
                if (pclShop != null)
                {
                    MapPclShop = pclShop;
                    PclShop = null;

                    IsVisibleDetails = MapPclShop != null;
                }
            }
            else
            {
                IsVisibleDetails = MapPclShop != null;
            }
        }

        public MvxCommand<string> SelectedItemCommand
        {
            get
            {
                return new MvxCommand<string>(SelectedItemExecute);
            }
        }

        /// <summary>
        /// Looks the id up in MapSearchList, the current filtered list. Outside Windows Phone an
        /// empty id is ignored, and a found shop has its own IsVisibleDetails flipped, so tapping
        /// the same row twice opens and then closes its details. On Windows Phone the shop is only
        /// selected, and no flag is toggled.
        /// </summary>
        private void SelectedItemExecute(string item)
        {
            if (CurrentPlatform != PlatformEnum.WindowsPhone)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    var pclShop = MapSearchList.SingleOrDefault(x => x.pclshopid == item);
                    if (pclShop != null)
                    {
                        PclShop = pclShop;
                        MapPclShop = null;

                        pclShop.IsVisibleDetails = !pclShop.IsVisibleDetails;
                    }
                }
            }
            else
            {
                var pclShop = MapSearchList.SingleOrDefault(x => x.pclshopid == item);
                if (pclShop != null)
                {
                    PclShop = pclShop;
                    MapPclShop = null;
                }
            }
        }

        public MvxCommand<PclShopItem> AndroidSelectedItemCommand
        {
            get
            {
                return new MvxCommand<PclShopItem>(AndroidSelectedItemExecute);
            }
        }

        /// <summary>
        /// Takes the shop object itself, so no id lookup is done, and item must be non-null. It
        /// flips the shop's own detail flag and makes it the list selection, clearing the map
        /// selection.
        /// </summary>
        private void AndroidSelectedItemExecute(PclShopItem item)
        {
            item.IsVisibleDetails = !item.IsVisibleDetails;
            PclShop = item;
            MapPclShop = null;
        }
        #endregion

        #region Properties
        public TrulyObservableCollection<PclShopItem> MapSearchList
        {
            get
            {
                return _mapSearchList;
            }
            set
            {
                _mapSearchList = value;
                RaisePropertyChanged(() => MapSearchList);
            }
        }

        public TrulyObservableCollection<PclShopItem> MapList
        {
            get
            {
                return _mapList;
            }
            set
            {
                _mapList = value;
                RaisePropertyChanged(() => MapList);
            }
        }

        public string SearchText 
        {
            get
            {
                return _searchText;
            }
            // Clearing the text restores the full list at once as a copy of the master list.
            // Non-empty text does not filter here; filtering happens only through SearchCommand or
            // AutoCompletedSearchText.
            set
            {
                _searchText = value;

                if (string.IsNullOrEmpty(value))
                {
                    MapSearchList = new TrulyObservableCollection<PclShopItem>(_allMapSearchItems);
                }

                RaisePropertyChanged(() => SearchText);
            }
        }

        public PclShopItem PclShop
        {
            get
            {
                return _pclShop;
            }
            set
            {
                _pclShop = value;
                RaisePropertyChanged(() => PclShop);
            }
        }

        public PclShopItem MapPclShop
        {
            get
            {
                return _mapPclShop;
            }
            set
            {
                _mapPclShop = value;
                RaisePropertyChanged(() => MapPclShop);
            }
        }

        public bool IsVisibleDetails
        {
            get
            {
                return _isVisibleDetails;
            }
            set
            {
                _isVisibleDetails = value;
                RaisePropertyChanged(() => IsVisibleDetails);
            }
        }

        public string AutoCompletedSearchText
        {
            get
            {
                return _autoCompletedSearchText;
            }
            // Also writes SearchText, so clearing this clears the list filter too. The value must
            // be non-null because its Length is read. Suggestions need at least two characters:
            // "G" gives an empty list, while "Gy" filters the master list with the same
            // accent-folded, four-field match as SearchExecute. Both branches publish
            // iOSRefreshSearchMessage through a messenger resolved from Mvx.
            set
            {
                _autoCompletedSearchText = value;
                SearchText = _autoCompletedSearchText;

                if (_autoCompletedSearchText.Length > 1)
                {
                    AutoCompletedMapSearchList =
                        new TrulyObservableCollection<PclShopItem>(
                            _allMapSearchItems.Where(
                                x => ToLowerName(x.Name).Contains(ToLowerName(_autoCompletedSearchText))
                                    || ToLowerName(x.Address).Contains(ToLowerName(_autoCompletedSearchText))
                                    || ToLowerName(x.City).Contains(ToLowerName(_autoCompletedSearchText))
                                    || ToLowerName(x.ZipCode).Contains(ToLowerName(_autoCompletedSearchText))).ToList());

                    Mvx.Resolve<IMvxMessenger>().Publish(new iOSRefreshSearchMessage(this));
                }
                else
                {
                    AutoCompletedMapSearchList = new TrulyObservableCollection<PclShopItem>();
                    Mvx.Resolve<IMvxMessenger>().Publish(new iOSRefreshSearchMessage(this));
                }
                RaisePropertyChanged(() => AutoCompletedSearchText);
            }
        }

        public TrulyObservableCollection<PclShopItem> AutoCompletedMapSearchList
        {
            get
            {
                return _autoCompletedMapSearchList;
            }
            set
            {
                _autoCompletedMapSearchList = value;
                RaisePropertyChanged(() => AutoCompletedMapSearchList);
            }
        }

        public bool IsVisibleSelector
        {
            get
            {
                return _isVisibleSelector;
            }
            set
            {
                _isVisibleSelector = value;
                RaisePropertyChanged(() => IsVisibleSelector);
            }
        }

        public ObservableCollection<SelectorEnum> SelectorList
        {
            get
            {
                return _selectorList;
            }
            set
            {
                _selectorList = value;
                RaisePropertyChanged(() => SelectorList);
            }
        }

        public SelectorEnum SelectedSelector 
        {
            get
            {
                return _selectedSelector;
            }
            set
            {
                // Raises a change only when the value differs, so reassigning the same selector
                // sends no notification.
                if (_selectedSelector != value)
                {
                    _selectedSelector = value;
                    RaisePropertyChanged(() => SelectedSelector);
                }
            }
        }
        #endregion
    }
}
