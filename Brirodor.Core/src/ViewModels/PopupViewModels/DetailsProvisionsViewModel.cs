/*
 * Loads the delivery-provision menu for one parcel from the server and lets the user act on it
 * from a popup. Each request uses the user id, parcel id and parcel password kept in Settings.
 * GetProvisionMenu stores the response in ParcelDetailsData and fills MenuList with the allowed
 * items whose Status is not "3". When any item has Status "2", it then runs SelectedMenuInvert
 * over every item, so one item's Status can rewrite the Status of the others. Choosing an item
 * raises one selection flag: the refuse flag leads straight to a server call, and any other flag
 * is serialized and handed to EditProvisionViewModel. A refusal reloads the menu through a
 * RefreshProvisionMenuMessage that the constructor subscribes to, a reset reloads it directly, and
 * ProvisionCommand opens an allow-provisions dialog that closes the popup once it is confirmed.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Brirodor.Core.Enums.ServiceEnum;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.Services;
using Brirodor.Core.Models;
using Newtonsoft.Json;

namespace Brirodor.Core.ViewModels.PopupViewModels
{
    public class DetailsProvisionsViewModel : MainViewModel
    {

        #region Private Változók
        /// <summary>
        /// Holds the subscription made in the constructor. The MvvmCross messenger keeps default
        /// subscriptions only through a weak reference, so the refresh handler stays active only
        /// while this token is still referenced.
        /// </summary>
        private MvxSubscriptionToken _refreshToken;
        /// <summary>
        /// Before every load on iOS this is replaced by a placeholder, and after a successful load
        /// by the server response. GetProvisionMenu reads allowed_menus from it.
        /// </summary>
        private FdsParcelDetailsData _parcelDetailsData;
        /// <summary>
        /// One of six selection flags that SelectedMenuExecute writes together. After any selection
        /// at most one of them is true, and the constructor starts them all at false.
        /// </summary>
        private bool _isShippingDay;
        private bool _isNewAddress;
        private bool _isMapSearch;
        private bool _isDeniedParcel;
        private bool _isRefuseParcel;
        private bool _isParcellocker;
        /// <summary>
        /// Replaced as a whole on each load and, outside Android, after each SelectedMenuInvert
        /// call. Between those replacements the item objects in it are edited in place.
        /// </summary>
        private ObservableCollection<ParcelMenuItem> _menuList;
        private string _nextButtonText;
        private bool _isVisibleDeleteButton;

        #endregion

        #region CTOR

        /// <summary>
        /// None of the flags is true until SelectedMenuExecute runs. NextButtonText starts as the
        /// "Next" text, and only SelectedMenuInvert changes it later, for an Index 4 item.
        /// </summary>
        public DetailsProvisionsViewModel(IViewModelParams param) : base(param)
        {
            #region A Menü Adatainak inicializálása
            SetLanguage(param);
            IsShippingDay = false;
            IsNewAddress = false;
            IsMapSearch = false;
            IsDeniedParcel = false;
            IsRefuseParcel = false;
            IsParcellocker = false;
            // Any RefreshProvisionMenuMessage published through this messenger reloads the menu
            // from the server. That includes the message this class publishes itself after a
            // successful refusal.
            _refreshToken = MessengerService.Subscribe<RefreshProvisionMenuMessage>(message =>
            {
                GetProvisionMenu();
            });
            NextButtonText = SharedTextSource.GetText("Next");
            
            #endregion

            // First load. MenuList stays null until the server answers with data, and on iOS
            // ParcelDetailsData already holds the placeholder at this point.
            GetProvisionMenu();

            // Outside iOS the delete button is hidden here. On iOS, GetProvisionMenu hides it
            // before sending the request. On either platform the response handler can show it
            // again when the menu contains a Status "2" item.
            if (CurrentPlatform != Enums.PlatformEnum.Ios)
                IsVisibleDeleteButton = false;
        }

        #endregion

        #region VM Methods

        /// <summary>
        /// Brirodor.cs szerver oldali metódus meghívása ami a provizió-listát tartalmazó adatokat küldi vissza.
        /// </summary>
        private void GetProvisionMenu()
        {
            // The request is built fresh from Settings on every load, so it carries whatever
            // parcel id and password are saved at that moment. CancelExecute clears the saved
            // parcel id.
            GetFdsPclsDatasHelper getFdsPclsDatasHelper = new GetFdsPclsDatasHelper
            {
                UserId = Settings.SaveUser.UserId,
                PclId = Settings.SavePclId,
                Fdspwd = Settings.SaveParcelPassword
            };
            // On iOS the shown details are reset to single-space strings before every load,
            // refreshes included. The view therefore shows blank fields instead of the last
            // response's values until the new response arrives. If the call fails, the placeholder
            // stays.
            if (CurrentPlatform == Enums.PlatformEnum.Ios)
            {
                ParcelDetailsData = new FdsParcelDetailsData
                {
                    origconsigname = " ",
                    altconsigname = " ",
                    email = " ",
                    smsnr = " ",
                    firstdel_date = " ",
                    deliverydate = " ",
                    services = " "

                };
                IsVisibleDeleteButton = false;
            }
            // The callback receives a success flag, the parsed details and a status text. Success
            // with null data changes nothing. A failure is reported only when a status text came
            // back together with null data.
            BrirodorServiceSingleton.Instance.Service.GetFdsPclsData(getFdsPclsDatasHelper, (b, data, parcelStatus) =>
            {
                if (b)
                {
                    if (data != null)
                    {
                        ParcelDetailsData = data;
                        // Status "3" items are dropped only here, as the data arrives.
                        // SelectedMenuInvert can later set an item to "3", and that item then
                        // stays in the list. A null allowed_menus makes the LINQ Where throw
                        // ArgumentNullException.
                        MenuList = new ObservableCollection<ParcelMenuItem>(ParcelDetailsData.allowed_menus.Where(x => x.Status != "3").ToList());

                        // Status "2" items decide the delete button. With statuses "1" and "2"
                        // there is one such item, so the button shows and every item goes through
                        // SelectedMenuInvert. With "1" and "1" the button is hidden and the method
                        // returns before any invert runs, leaving the statuses exactly as the
                        // server sent them.
                        var deletableItems = MenuList.Where(x => x.Status == "2");

                        if (!deletableItems.Any())
                        {
                            IsVisibleDeleteButton = false;
                            return;
                        }
                        else
                        {
                            IsVisibleDeleteButton = true;
                        }

                        // Items are processed in list order, and each call can rewrite other
                        // items' Status, so a later item is handled with the Status an earlier
                        // call gave it. Example: Index 0 at "1", then Index 2 at "2". The first
                        // call sets Index 2 to "3", and Index 2 has no "3" branch, so it stays
                        // "3". Outside Android, each call also replaces MenuList, but this loop
                        // keeps walking the collection it started with, which holds the same
                        // items.
                        foreach (var item in MenuList)
                        {
                            SelectedMenuInvert(item);
                        }
                    }


                }
                else if (!string.IsNullOrEmpty(parcelStatus) && data == null)
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), parcelStatus);

                }
            });
        }


        /// <summary>
        /// A new MvxCommand is built on every read of this property. The other command properties
        /// in this class work the same way.
        /// </summary>
        public MvxCommand CancelCommand
        {
            get
            {
                return new MvxCommand(CancelExecute);
            }
        }

        private void CancelExecute()
        {
            // The popup closes first and the saved parcel id is cleared afterwards. Any request
            // later built from Settings carries an empty PclId until a new one is saved.
            Close(this);
            Settings.SavePclId = string.Empty;
        }

        public MvxCommand ProvisionCommand
        {
            get {
                return new MvxCommand(ProvisionExecute);
            }
        }
        /// <summary>
        /// Uses the same user, parcel and password values as GetProvisionMenu but asks for the
        /// accept-screen data. The dialog opens only when that call succeeds with non-null data.
        /// </summary>
        private void ProvisionExecute()
        {
            GetFdsPclsDatasHelper getFdsPclsDatasHelper = new GetFdsPclsDatasHelper
            {
                UserId = Settings.SaveUser.UserId,
                PclId = Settings.SavePclId,
                Fdspwd = Settings.SaveParcelPassword
            };


            BrirodorServiceSingleton.Instance.Service.GetFdsAcceptScreenDatas(getFdsPclsDatasHelper, (b, data, status) =>
            {
                if (b)
                {

                    if (data != null)
                    {
                        // The dialog is started from a new task that passes the work to the main
                        // thread. StartNew returns at once, so the service callback does not wait
                        // for the dialog.
                        Task.Factory.StartNew(() =>
                        {
                            InvokeOnMainThread(() =>
                            {
                                // The AllowProvisionsViewModel instance comes from ViewModelFinder
                                // and is passed to the dialog as the view model it shows.
                                var allowProvisionsViewModel = ViewModelFinder.Instance.GetViewModel<AllowProvisionsViewModel>(false);
                                    DialogService.ShowAllowProvisionsDialogBox(b1 =>
                                    {
                                        // Only a confirmed dialog closes this popup and publishes
                                        // ProvisionMessage with this view model as sender. A
                                        // declined dialog leaves the popup open and publishes
                                        // nothing.
                                        if (b1)
                                        {
                                            Close(this);
                                            MessengerService.Publish(new ProvisionMessage(this));
                                        }
                                    }, allowProvisionsViewModel);
                                });
                        });
                    }
                }
                else if (!string.IsNullOrEmpty(status) && data == null)
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), status);
                }
            });
        }

        /// <summary>
        /// The loading indicator is shown on the calling thread, and the selection runs on a
        /// thread-pool thread. SelectedMenuExecute therefore runs off the main thread and sends
        /// each of its dialogs through InvokeOnMainThread.
        /// </summary>
        public MvxCommand<ParcelMenuItem> SelectedMenuCommand
        {
            get {
                return new MvxCommand<ParcelMenuItem>(item =>
                {

                    DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                    Task.Run(() =>
                    {

                        SelectedMenuExecute(item);
                        // Reached only when SelectedMenuExecute returns normally. If it throws,
                        // for example from int.Parse on a non-numeric Status, the indicator stays
                        // up and the exception stays inside the task. For a refusal, this line
                        // runs once the request has been started, which need not mean its callback
                        // has run.
                        DialogService.HideProgressBar();

                    });

                });
            }

        }

        /// <summary>
        /// Turns the chosen item into one selection flag, then either sends a refusal or opens the
        /// edit screen. Index 0 maps to shipping day, 1 to new address, 2 to map search, 3 to
        /// parcel locker, 4 to denied parcel and 6 to refuse parcel. A null item throws
        /// NullReferenceException at the switch.
        /// </summary>
        private void SelectedMenuExecute(ParcelMenuItem item)
        {
            // Without a connection nothing changes: the flags keep their previous values and only
            // the no-internet message is shown, on the main thread.
            if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
            {
                #region Menü eredménye
                // Each case sets exactly one of the six flags and clears the rest. Index 5 and any
                // other value set none, so an earlier selection on this instance is not carried
                // over.
                switch (item.Index)
                {
                    case 0:
                        IsShippingDay = true;
                        IsNewAddress = false;
                        IsMapSearch = false;
                        IsDeniedParcel = false;
                        IsRefuseParcel = false;
                        IsParcellocker = false;
                        break;
                    case 1:
                        IsNewAddress = true;
                        IsShippingDay = false;
                        IsMapSearch = false;
                        IsDeniedParcel = false;
                        IsRefuseParcel = false;
                        IsParcellocker = false;
                        break;
                    case 2:
                        IsMapSearch = true;
                        IsShippingDay = false;
                        IsNewAddress = false;
                        IsDeniedParcel = false;
                        IsRefuseParcel = false;
                        IsParcellocker = false;
                        break;
                    case 3:
                        IsParcellocker = true;
                        IsShippingDay = false;
                        IsNewAddress = false;
                        IsMapSearch = false;
                        IsDeniedParcel = false;
                        IsRefuseParcel = false;

                        break;
                    // Index 4 raises IsDeniedParcel and Index 6 raises IsRefuseParcel. Only the
                    // Index 6 path ends in the refusal request below.
                    case 4:
                        IsRefuseParcel = false;
                        IsShippingDay = false;
                        IsNewAddress = false;
                        IsMapSearch = false;
                        IsDeniedParcel = true;
                        IsParcellocker = false;
                        break;
                    case 6:
                        IsDeniedParcel = false;
                        IsShippingDay = false;
                        IsNewAddress = false;
                        IsMapSearch = false;
                        IsRefuseParcel = true;
                        IsParcellocker = false;
                        break;
                    default:
                        IsShippingDay = false;
                        IsNewAddress = false;
                        IsMapSearch = false;
                        IsDeniedParcel = false;
                        IsRefuseParcel = false;
                        IsParcellocker = false;
                        break;
                } 
                #endregion

                // True only when the chosen item matched no case, since every case sets one flag.
                if (!IsShippingDay && !IsNewAddress && !IsMapSearch && !IsDeniedParcel && !IsRefuseParcel && !IsParcellocker)
                {

                    // The message is passed to the main thread because this method runs on a
                    // background task. Returning here means no request is sent and no navigation
                    // happens.
                    InvokeOnMainThread(() =>
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("SelectMenu"));
                    });
                    return;
                }
                // A refusal does not open the edit screen. It posts the request directly and
                // returns, so the EditProvisionModel built further down never has IsRefuseParcel
                // set to true.
                if (IsRefuseParcel)
                {
                    SaveFdsPclRefusedHelper saveFdsPclRefusedHelper = new SaveFdsPclRefusedHelper
                    {
                        PclId = Settings.SavePclId,
                        ReqType = ReqTypeEnum.refused,
                        UserId = Settings.SaveUser.UserId,
                        Fdspwd = Settings.SaveParcelPassword
                    };

                    // On success the server's message is shown and a RefreshProvisionMenuMessage
                    // is published, and this instance's own subscription then reloads the menu. A
                    // successful callback must carry non-null data, because data.message is read
                    // without a check.
                    BrirodorServiceSingleton.Instance.Service.SaveFdsPclRefused(saveFdsPclRefusedHelper, (b, data, pclStatus) =>
                    {
                        if (b)
                        {
                            InvokeOnMainThread(() =>
                            {
                                DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message);
                            });
                            MessengerService.Publish(new RefreshProvisionMenuMessage(this));
                        }
                        else if (!string.IsNullOrEmpty(pclStatus) && data == null)
                        {
                            InvokeOnMainThread(() =>
                            {
                                DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), pclStatus);
                            });
                        }
                    });
                    return;
                }
                // Exactly one of IsShippingDay, IsNewAddress, IsMapSearch, IsDeniedParcel and
                // IsParcellocker is true here. Example: an Index 3 item with Status "1" sends
                // IsParcellocker true, the other five false, and status 1.
                EditProvisionModel editProvisionModel = new EditProvisionModel
                {
                    IsDeniedParcel = IsDeniedParcel,
                    IsMapSearch = IsMapSearch,
                    IsNewAddress = IsNewAddress,
                    IsRefuseParcel = IsRefuseParcel,
                    IsShippingDay = IsShippingDay,
                    IsParcellocker = IsParcellocker
                };
                // Json.NET writes the model as one JSON object keyed by its property names.
                // EditProvisionViewModel receives that string as text.
                var json = JsonConvert.SerializeObject(editProvisionModel);
                // The status comes from the item's Status, not its Index. For example, Status "2"
                // gives status 2. A non-numeric Status throws FormatException, and a null Status
                // throws ArgumentNullException.
                int status = int.Parse(item.Status);

                // The anonymous object's property names, provision and status, become the parameter
                // keys the target view model receives.
                ShowViewModel<EditProvisionViewModel>(new { provision = json, status = status });
            }
            else
            {
                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet"));
                });

            }
        }

        /// <summary>
        /// Applies one item's Status to the whole menu by rewriting the Status of the other items
        /// in MenuList. In general, Status "1" keeps the item at "1" and sets the others to "3",
        /// and Status "2" keeps it at "2" and sets the others back to "1". Items with Index 0 and 1
        /// affect only indexes 2 to 6, and their "2" case does so only when the other one of the
        /// pair is "1".
        /// </summary>
        private void SelectedMenuInvert(ParcelMenuItem item)
        {
            // A null item does nothing, not even the MenuList rebuild at the end. An Index above
            // 6, or a Status that its index has no branch for, leaves every Status unchanged but
            // still rebuilds MenuList outside Android.
            if (item != null)
            {
                // menuItems refers to the same collection as MenuList. Statuses are changed on the
                // shared item objects, not on a copy.
                var menuItems = MenuList;

                #region Servertől kapott state eredményét alapján átváltja a menüben
                // Every item that shares the chosen Index is processed. Two items with Index 1
                // make the SingleOrDefault lookup in the Index 0 "2" branch throw
                // InvalidOperationException, and two with Index 0 do the same in the Index 1 "2"
                // branch.
                foreach (var provision in menuItems)
                {
                    if (provision.Index == item.Index)
                    {
                        // The case is chosen from item.Index and item.Status. Because provision
                        // and item usually are the same object, the first assignment in each
                        // branch changes the Status that was switched on, but only after the case
                        // has been picked.
                        switch (item.Index)
                        {
                            case 0:
                                switch (item.Status)
                                {
                                    // Index 0 at "1": indexes 2 to 6 become "3", and Index 1 is
                                    // left alone, so shipping day and new address can both be "1"
                                    // at the same time.
                                    case "1":
                                        provision.Status = "1";

                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 2:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    // Index 0 at "2": indexes 2 to 6 go back to "1" only when an
                                    // Index 1 item exists and is "1". With Index 1 at "2", the
                                    // other items keep their statuses. With Index 1 at "1", Index
                                    // 2 to 6 all become "1".
                                    case "2":
                                        provision.Status = "2";
                                        var newAddressItem = menuItems.SingleOrDefault(x => x.Index == 1);
                                        if (newAddressItem != null && newAddressItem.Status == "1")
                                        {
                                            foreach (var provisionItem in menuItems)
                                            {
                                                if (provisionItem.Index != item.Index)
                                                {
                                                    switch (provisionItem.Index)
                                                    {
                                                        case 2:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 3:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 4:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 5:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 6:
                                                            provisionItem.Status = "1";
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Only Index 0 handles "3", which it turns into "2". It can
                                    // only hold "3" here when another item earlier in the same
                                    // pass set it, for example an Index 2 item at "1", because the
                                    // loaded list contains no "3" items.
                                    case "3":
                                        provision.Status = "2";
                                        break;
                                }

                                break;
                            // Index 1 mirrors Index 0. Status "1" sets indexes 2 to 6 to "3".
                            // Status "2" restores them to "1" only when the Index 0 item exists
                            // and is "1". It has no "3" case.
                            case 1:
                                switch (item.Status)
                                {
                                    case "1":
                                        provision.Status = "1";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 2:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "2":
                                        provision.Status = "2";

                                        var shippingDayItem = menuItems.SingleOrDefault(x => x.Index == 0);
                                        if(shippingDayItem != null && shippingDayItem.Status == "1")
                                        {
                                            foreach (var provisionItem in menuItems)
                                            {
                                                if (provisionItem.Index != item.Index)
                                                {
                                                    switch (provisionItem.Index)
                                                    {
                                                        case 2:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 3:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 4:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 5:
                                                            provisionItem.Status = "1";
                                                            break;
                                                        case 6:
                                                            provisionItem.Status = "1";
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                        
                                        break;
                                }

                                break;
                            // Indexes 2, 3, 5 and 6 all follow one pattern. Status "1" sets every
                            // other index from 0 to 6 to "3", and status "2" sets every other one
                            // to "1". Index 4 follows the same pattern and also changes
                            // NextButtonText.
                            case 2:
                                switch (item.Status)
                                {
                                    case "1":
                                        provision.Status = "1";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "2":
                                        provision.Status = "2";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "1";
                                                        break;
                                                }
                                            }
                                        }
                                        break;

                                }
                                break;
                            case 3:
                                switch (item.Status)
                                {
                                    case "1":
                                        provision.Status = "1";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "2":
                                        provision.Status = "2";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "1";
                                                        break;
                                                }
                                            }
                                        }
                                        break;

                                }
                                break;
                            case 4:
                                switch (item.Status)
                                {
                                    case "1":
                                        provision.Status = "1";
                                        // The next-button label follows the Index 4 item: "Save"
                                        // when it is "1" and back to "Next" when it is "2". No
                                        // other index changes it, so it keeps the value from the
                                        // last Index 4 pass, even across reloads that skip
                                        // SelectedMenuInvert.
                                        NextButtonText = SharedTextSource.GetText("Save");
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "2":
                                        provision.Status = "2";
                                        NextButtonText = SharedTextSource.GetText("Next");
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "1";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                }
                                break;
                            // Index 5 has status rules here even though SelectedMenuExecute sets
                            // no flag for it.
                            case 5:
                                switch (item.Status)
                                {
                                    case "1":
                                        provision.Status = "1";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "2":
                                        provision.Status = "2";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 6:
                                                        provisionItem.Status = "1";
                                                        break;
                                                }
                                            }
                                        }
                                        break;

                                }
                                break;
                            case 6:
                                switch (item.Status)
                                {
                                    case "1":
                                        provision.Status = "1";
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "3";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "3";
                                                        break;
                                                }

                                            }
                                        }
                                        break;
                                    case "2":
                                        provision.Status = "2";
                                        // Sets back to "1" every index the "1" branch for Index 6
                                        // sets to "3".
                                        foreach (var provisionItem in menuItems)
                                        {
                                            if (provisionItem.Index != item.Index)
                                            {
                                                switch (provisionItem.Index)
                                                {
                                                    case 0:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 1:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 2:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 3:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 4:
                                                        provisionItem.Status = "1";
                                                        break;
                                                    case 5:
                                                        provisionItem.Status = "1";
                                                        break;

                                                }
                                            }
                                        }
                                        break;

                                }
                                break;
                        }
                    }
                }
                #endregion

                #region Nem Android platformon frissíti a UI-t
                // Outside Android a new ObservableCollection with the same items is assigned, so
                // the MenuList setter notifies bindings that the list was replaced. On Android no
                // new collection is made, and the status edits stay on the existing items.
                if (CurrentPlatform != Enums.PlatformEnum.Android)
                    MenuList = new ObservableCollection<ParcelMenuItem>(menuItems);
                #endregion
            }

        }


        public MvxCommand ResetChangesCommand
        {
            get
            {
                return new MvxCommand(ResetChangesExecute);
            }
        }

        /// <summary>
        /// Visszaállítja a módosításokat
        /// </summary>
        private void ResetChangesExecute()
        {
            // Built from the same three Settings values as the other requests in this class.
            ResetChangesHelper helper = new ResetChangesHelper
            {
                Fdspwd = Settings.SaveParcelPassword,
                PclId = Settings.SavePclId,
                UserId = Settings.SaveUser.UserId
            };

            // On success the server message is shown, the delete button is hidden and the menu is
            // reloaded. The reload shows the button again if any item still comes back as "2".
            // data.message is read without a check, so a successful callback must carry data.
            BrirodorServiceSingleton.Instance.Service.ResetChanges(helper, (b, data, resetStatus) =>
            {
                if (b)
                {
                    InvokeOnMainThread(() =>
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message);
                    });
                    // Hidden before the reload starts. If the reload finds no Status "2" item, the
                    // button stays hidden.
                    IsVisibleDeleteButton = false;
                    GetProvisionMenu();
                    
                }
                else if (!string.IsNullOrEmpty(resetStatus) && data == null)
                {

                    InvokeOnMainThread(() =>
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), resetStatus);
                    });

                }
            });
        }


        #endregion

        #region Properties

        /// <summary>
        /// Each setter in this region assigns the value and raises PropertyChanged every time, even
        /// when the value is unchanged, so assigning the same value still notifies bindings.
        /// </summary>
        public FdsParcelDetailsData ParcelDetailsData
        {
            get
            {
                return _parcelDetailsData;
            }
            set
            {
                _parcelDetailsData = value;
                RaisePropertyChanged(() => ParcelDetailsData);
            }
        }

        /// <summary>
        /// True after an Index 0 item is selected, and sent on to EditProvisionViewModel inside the
        /// JSON model.
        /// </summary>
        public bool IsShippingDay
        {
            get { return _isShippingDay; }
            set
            {
                _isShippingDay = value;
                RaisePropertyChanged(() => IsShippingDay);
            }
        }

        /// <summary>
        /// True after an Index 1 item is selected.
        /// </summary>
        public bool IsNewAddress
        {
            get { return _isNewAddress; }
            set
            {
                _isNewAddress = value;
                RaisePropertyChanged(() => IsNewAddress);
            }
        }

        /// <summary>
        /// True after an Index 2 item is selected.
        /// </summary>
        public bool IsMapSearch
        {
            get { return _isMapSearch; }
            set
            {
                _isMapSearch = value;
                RaisePropertyChanged(() => IsMapSearch);
            }
        }

        /// <summary>
        /// True after an Index 4 item is selected. It leads to navigation, not to the refusal
        /// request.
        /// </summary>
        public bool IsDeniedParcel
        {
            get { return _isDeniedParcel; }
            set
            {
                _isDeniedParcel = value;
                RaisePropertyChanged(() => IsDeniedParcel);
            }
        }

        /// <summary>
        /// True after an Index 6 item is selected. It is the only flag that leads to
        /// SaveFdsPclRefused instead of navigation.
        /// </summary>
        public bool IsRefuseParcel
        {
            get { return _isRefuseParcel; }
            set
            {
                _isRefuseParcel = value;
                RaisePropertyChanged(() => IsRefuseParcel);
            }
        }

        /// <summary>
        /// True after an Index 3 item is selected.
        /// </summary>
        public bool IsParcellocker
        {
            get { return _isParcellocker; }
            set
            {
                _isParcellocker = value;
                RaisePropertyChanged(() => IsParcellocker);
            }
        }

        /// <summary>
        /// Replacing the list raises a change notification. Status edits on its items do not pass
        /// through this setter.
        /// </summary>
        public ObservableCollection<ParcelMenuItem> MenuList
        {
            get { return _menuList; }
            set
            {
                _menuList = value;
                RaisePropertyChanged(() => MenuList);
            }
        }

        /// <summary>
        /// Starts as the "Next" text. It changes to "Save" only through an Index 4 item in
        /// SelectedMenuInvert.
        /// </summary>
        public string NextButtonText
        {
            get { return _nextButtonText; }
            set
            {
                _nextButtonText = value;
                RaisePropertyChanged(() => NextButtonText);
            }
        }

        /// <summary>
        /// Becomes true only when a load finds a Status "2" item. Each iOS load and
        /// ResetChangesExecute hide it first, and construction outside iOS hides it once.
        /// </summary>
        public bool IsVisibleDeleteButton
        {
            get { return _isVisibleDeleteButton; }
            set
            {
                _isVisibleDeleteButton = value;
                RaisePropertyChanged(() => IsVisibleDeleteButton);
            }
        }

        #endregion
    }
}
