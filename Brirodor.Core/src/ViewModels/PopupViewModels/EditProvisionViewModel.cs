/*
 * Drives a popup for editing one delivery provision: a new delivery date, a new address, a pickup
 * shop chosen from a map or list, a parcel locker, or a deposit note. Init deserializes the JSON
 * provision and calls LoadProvision, which sends one GetFdsPclsAccordingToType request for each
 * flag set on the provision and fills the bound properties from the callbacks. The map-search and
 * selector paths load shop lists into three separate collections: the visible list, the map pins
 * and a static unfiltered copy used by both text filters. SaveExecute and DeleteRequestExecute
 * send one request per set flag, using the same user, pcl id and parcel password from Settings.
 * Every successful save, and every cancel, closes the popup and publishes
 * RefreshProvisionMenuMessage.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using ReqTypeEnum = Brirodor.Core.Enums.ServiceEnum.ReqTypeEnum;

#endregion

namespace Brirodor.Core.ViewModels.PopupViewModels
{
  /// <summary>
  /// Every request below reads Settings.SavePclId, Settings.SaveUser.UserId and
  /// Settings.SaveParcelPassword, so those settings must be filled before this view model is used.
  /// </summary>
  public class EditProvisionViewModel : MainViewModel
  {
    #region Implement

    public EditProvisionViewModel(IViewModelParams param)

      : base(param)
    {
      SetLanguage(param);

      // The country picker offers only the countries cached in Settings.SaveAllCountries;
      // SetPickerIndex later searches this list for the server's country code.
      CountriesList = new ObservableCollection<CountriesCodeEnum>(Settings.SaveAllCountries);

      // A one-item placeholder list of a single space, so the date picker has a valid index 0
      // before the allowed dates arrive.
      DateList = new List<string>
      {
        " "
      };

      SelectedCountryIndex = 0;
      SelectedDateIndex = 0;

      // iOS pickers bind to the selected value as well as the index, so the value is set here to
      // match index 0.
      if (CurrentPlatform == PlatformEnum.Ios)
      {
        if (DateList.Any())
        {
          SelectedDate = DateList[SelectedDateIndex];
        }

        // SelectorList is filled only by LoadProvision, which has not run yet, so on a fresh
        // instance this check keeps SelectedSelector at its default.
        if (SelectorList != null && SelectorList.Any())
        {
          SelectedSelector = SelectorList.FirstOrDefault();
        }
      }
    }

    /// <summary>
    /// Normalises text for the shop search: lower case, and á, é, í, ó, ú fold to plain vowels. ő
    /// and ű fold to ö and ü, which are kept. For example "Győr" becomes "györ", so "györ" matches
    /// but "gyor" does not. Query and fields pass through the same function, so both sides agree.
    /// A null name counts as empty.
    /// </summary>
    private static string ToLowerName(string name)
    {
      return
        (name ?? string.Empty).ToLower()
          .Replace("á", "a")
          .Replace("é", "e")
          .Replace("í", "i")
          .Replace("ó", "o")
          .Replace("ő", "ö")
          .Replace("ű", "ü")
          .Replace("ú", "u");
    }

    /// <summary>
    /// On platforms other than iOS and Windows Phone the loading runs on a background task and Init
    /// returns at once. Every UI call in the callbacks therefore goes through InvokeOnMainThread.
    /// Provision is set before that, so the view can read it as soon as it is created.
    /// </summary>
    public void Init(string provision, int status)
    {
      // An empty or null string leaves Provision null, and LoadProvision then reads its flags with
      // no null check.
      Provision = !string.IsNullOrEmpty(provision) ? JsonConvert.DeserializeObject<EditProvisionModel>(provision) : null;

      if (CurrentPlatform != PlatformEnum.Ios && CurrentPlatform != PlatformEnum.WindowsPhone)
      {
        Task.Factory.StartNew(() => LoadProvision(provision, status));
        return;
      }

      LoadProvision(provision, status);
    }

    /// <summary>
    /// Each provision flag is checked on its own, so a provision with several flags set starts
    /// several independent requests whose callbacks can finish in any order.
    /// </summary>
    private void LoadProvision(string provision, int status)
    {
      // Status 1 hides the delete button and status 2 shows it; any other value leaves
      // IsVisibleDeleteButton as it was, which is false on a new instance.
      switch (status)
      {
        case 1:
          IsVisibleDeleteButton = false;
          break;
        case 2:
          IsVisibleDeleteButton = true;
          break;
      }

      // The shop list starts with type "1", which matches the ParcelShop choice in
      // SelectedSelectorExecute. The selector is shown only when the server reports pl_allowed
      // other than 0.
      if (Provision.IsMapSearch)
      {
        // Lists every SelectorEnum value, in declaration order, as a choice for the selector
        // control.
        SelectorList = new ObservableCollection<SelectorEnum>(Enum.GetValues(typeof(SelectorEnum)).Cast<SelectorEnum>());

        // A failed call here shows no message and leaves IsVisibleSelector and _isSelector false.
        BrirodorServiceSingleton.Instance.Service.GetParcellockerAllowed(
          (b, data, allowedStatus) =>
          {
            if (b)
            {
              IsVisibleSelector = data.message.pl_allowed != 0;
              _isSelector = data.message.pl_allowed != 0;
            }
          });

        // Loads the shop list and shows the loading bar; the results fill MapSearchList, MapList
        // and the shared unfiltered list.
        GetMapSearchList("1");
        // Starts the map with the shop last stored by SelectParcelShopExecute, which may be null
        // if none was ever chosen.
        MapPclShop = Settings.SaveParcelShopItem;

        var helper = new GetFdsPclsAccordingToTypeHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.pclshop,
          UserId = Settings.SaveUser.UserId,
          Fdspwd = Settings.SaveParcelPassword
        };

        // On success the returned shop details are kept in SaveFdsPclShop so SaveExecute can send
        // them back with any edits.
        BrirodorServiceSingleton.Instance.Service.GetFdsPclsAccordingToType(helper,
          (b, data, shopStatus) =>
          {
            if (b)
            {
              var pclData = data as FdsParcelReqTypeData;
              if (pclData != null)
              {
                SaveFdsPclShop = new SaveFdsPclShopHelper
                {
                  AltConsigneeName = pclData.altconsigname,
                  InfoMail = pclData.infomail,
                  InfoTel = pclData.infotel,
                  PclShopId = pclData.pclid
                };
              }
            }
            else if (!string.IsNullOrEmpty(shopStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), shopStatus));
            }
          });
      }

      // For a locker provision the map also starts at the stored shop item; the locker details
      // themselves are fetched further down.
      if (Provision.IsParcellocker)
      {
        MapPclShop = Settings.SaveParcelShopItem;
      }

      // On success this replaces the placeholder DateList with the server's allowed dates and
      // moves the picker to the current delivery date.
      if (Provision.IsShippingDay)
      {
        var helper = new GetFdsPclsAccordingToTypeHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.date,
          UserId = Settings.SaveUser.UserId,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.GetFdsPclsAccordingToType(helper,
          (b, data, dayStatus) =>
          {
            if (b)
            {
              var dateData = data as FdsDateData;
              if (dateData != null)
              {
                // Copies allowed_dates into a new list; assigning through the property raises
                // PropertyChanged for the picker.
                DateList = new List<string>(dateData.allowed_dates);

                // With no current delivery date the picker keeps its previous index, which is 0
                // from the constructor.
                if (!string.IsNullOrEmpty(dateData.deliverydate))
                {
                  // IndexOf gives -1 when the delivery date is not among the allowed dates, for
                  // example date "c" against allowed ["a","b"].
                  SelectedDateIndex = DateList.IndexOf(dateData.deliverydate);

                  if (CurrentPlatform == PlatformEnum.Ios)
                  {
                    if (DateList.Contains(dateData.deliverydate))
                    {
                      SelectedDate = dateData.deliverydate;
                    }
                    else
                    {
                      // In that example SelectedDate becomes "a", the first allowed date; with an
                      // empty list it falls back to the single-space placeholder.
                      SelectedDate = DateList.Any() ? DateList.FirstOrDefault() : " ";
                    }
                  }
                }

                // The late delivery choice is reset to false on each successful date load; the
                // server's data is not read for it.
                IsLateDelivery = false;
              }
            }
            else if (!string.IsNullOrEmpty(dayStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), dayStatus));
            }
          });
      }

      // On success the current address is copied into SaveFdsAddress, which the view edits and
      // SaveExecute sends.
      if (Provision.IsNewAddress)
      {
        var helper = new GetFdsPclsAccordingToTypeHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.address,
          UserId = Settings.SaveUser.UserId,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.GetFdsPclsAccordingToType(helper,
          (b, data, addressStatus) =>
          {
            if (b)
            {
              var addressData = data as FdsParcelReqTypeData;
              if (addressData != null)
              {
                SaveFdsAddress = new SaveFdsAddressHelper
                {
                  AltConsigneeName = addressData.altconsigname,
                  City = addressData.city,
                  CtrCode = addressData.ctrcode,
                  InfoMail = addressData.infomail,
                  InfoTel = addressData.infotel,
                  Street = addressData.street,
                  ZipCode = addressData.zipcode
                };
              }

              // Moves the country picker to the address's country code; this line runs whenever
              // the request succeeds, using SaveFdsAddress as it now stands.
              SetPickerIndex(SaveFdsAddress.CtrCode);
            }
            else if (!string.IsNullOrEmpty(addressStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), addressStatus));
            }
          });
      }

      // The locker's selected_pclshopid is stored as PclShopId, and SaveExecute sends it back
      // unchanged for a locker provision.
      if (Provision.IsParcellocker)
      {
        var helper = new GetFdsPclsAccordingToTypeHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.parcellocker,
          UserId = Settings.SaveUser.UserId,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.GetFdsPclsAccordingToType(helper,
          (b, data, lockerStatus) =>
          {
            if (b)
            {
              var lockerData = data as FdsParcellockerReqTypeData;
              if (lockerData != null)
              {
                SaveFdsPclShop = new SaveFdsPclShopHelper
                {
                  AltConsigneeName = lockerData.altconsigneename,
                  InfoMail = lockerData.infomail,
                  InfoTel = lockerData.infotel,
                  PclShopId = lockerData.selected_pclshopid
                };
              }
            }
            else if (!string.IsNullOrEmpty(lockerStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), lockerStatus));
            }
          });
      }

      // The deposit text from the server fills DeniedText, which the user can edit before
      // SaveExecute sends it as Info.
      if (Provision.IsDeniedParcel)
      {
        var helper = new GetFdsPclsAccordingToTypeHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.deposit,
          UserId = Settings.SaveUser.UserId,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.GetFdsPclsAccordingToType(helper,
          (b, data, depositStatus) =>
          {
            if (b)
            {
              // The as cast leaves FdsDepositLicense null when the reply is some other data type,
              // and DeniedText then keeps its old value.
              FdsDepositLicense = data as FdsDepositLicenseData;
              if (FdsDepositLicense != null)
              {
                DeniedText = FdsDepositLicense.info;
              }
            }
            else if (!string.IsNullOrEmpty(depositStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), depositStatus));
            }
          });
      }
    }

    /// <summary>
    /// Selects the country in the picker by its position in CountriesList; on iOS the value is set
    /// as well, because iOS pickers bind to it.
    /// </summary>
    private void SetPickerIndex(CountriesCodeEnum item)
    {
      // IndexOf gives -1 when the code is not in the cached country list.
      SelectedCountryIndex = CountriesList.IndexOf(item);

      if (CurrentPlatform == PlatformEnum.Ios)
      {
        SelectedCountry = item;
      }
    }

    /// <summary>
    /// Requests the shop list of the given type ("1" or "2") and spreads the result over the list,
    /// map and search collections.
    /// </summary>
    private void GetMapSearchList(string type)
    {
      if (CurrentPlatform == PlatformEnum.Ios)
      {
        InvokeOnMainThread(() => { DialogService.ShowProgressBar(SharedTextSource.GetText("Loading")); });
      }
      else
      {
        InvokeOnMainThread(() => { DialogService.ShowProgressBar(SharedTextSource.GetText("Loading")); });
      }

      // The progress bar shown above is hidden exactly once on each path: after the success
      // branch, which returns, or at the end for failures.
      BrirodorServiceSingleton.Instance.Service.GetPclShops(type,
        (b, data, listStatus) =>
        {
          if (b)
          {
            // A successful call with no pclshops array changes no collection and sends no refresh
            // message, so the previous list stays on screen.
            if (data != null && data.pclshops != null)
            {
              // The three collections are built separately from the same array, so filtering
              // MapSearchList leaves MapList, the map pins, whole.
              MapSearchList = new ObservableCollection<PclShopItem>(data.pclshops);

              //Needed for search
              _allMapSearchItems = new ObservableCollection<PclShopItem>(data.pclshops);
              MapList = new TrulyObservableCollection<PclShopItem>(data.pclshops);

              // On iOS the refresh message is published on the main thread; elsewhere it is
              // published on the callback's own thread.
              if (CurrentPlatform == PlatformEnum.Ios)
              {
                InvokeOnMainThread(() => { MessengerService.Publish(new ProvisionMapRefreshMessage(this)); });
              }
              else
              {
                MessengerService.Publish(new ProvisionMapRefreshMessage(this)); 
              }
            }

            InvokeOnMainThread(() => { DialogService.HideProgressBar(); });
            return;
          }
          else if (!string.IsNullOrEmpty(listStatus) && data == null)
          {
            // A status with exactly this text, the message produced when a collection is built
            // from null, is shown as the localized EmptyPclArray text instead.
            if (listStatus.Equals("Argument cannot be null.\nParameter name: collection"))
            {

              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("EmptyPclArray")));
            }
            else
            {
              InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), listStatus));
            }
          }

          InvokeOnMainThread(() => { DialogService.HideProgressBar(); });
        });
    }
    #endregion

    #region Properties

    /// <summary>
    /// Static, so every instance of this view model shares one unfiltered list, replaced each time
    /// a shop list loads; both text filters read from it.
    /// </summary>
    private static ObservableCollection<PclShopItem> _allMapSearchItems;

    /// <summary>
    /// Lets SelectedSelectorExecute skip its first call on Windows Phone.
    /// </summary>
    private bool _isFirst = true;

    /// <summary>
    /// Holds the same pl_allowed test as IsVisibleSelector.
    /// </summary>
    private bool _isSelector;

    private ObservableCollection<PclShopItem> _mapSearchList;

    public ObservableCollection<PclShopItem> MapSearchList
    {
      get { return _mapSearchList; }
      set
      {
        _mapSearchList = value;
        RaisePropertyChanged(() => MapSearchList);
      }
    }

    private TrulyObservableCollection<PclShopItem> _mapList;

    public TrulyObservableCollection<PclShopItem> MapList
    {
      get { return _mapList; }
      set
      {
        _mapList = value;
        RaisePropertyChanged(() => MapList);
      }
    }

    private string _searchText;

    /// <summary>
    /// Clearing the text restores the whole shop list; non-empty text filters nothing until
    /// SearchCommand runs.
    /// </summary>
    public string SearchText
    {
      get { return _searchText; }
      set
      {
        _searchText = value;

        // A new collection is built each time, so later filtering never changes the shared
        // unfiltered list.
        if (string.IsNullOrEmpty(value))
        {
          MapSearchList = new TrulyObservableCollection<PclShopItem>(_allMapSearchItems);
        }

        RaisePropertyChanged(() => SearchText);
      }
    }

    private PclShopItem _mapPclShop;

    /// <summary>
    /// The shop picked on the map; SelectedItemMapExecute and SelectedItemExecute keep it and
    /// PclShop mutually exclusive.
    /// </summary>
    public PclShopItem MapPclShop
    {
      get { return _mapPclShop; }
      set
      {
        _mapPclShop = value;
        RaisePropertyChanged(() => MapPclShop);
      }
    }

    private FdsDepositLicenseData _fdsDepositLicense;

    public FdsDepositLicenseData FdsDepositLicense
    {
      get { return _fdsDepositLicense; }
      set
      {
        _fdsDepositLicense = value;
        RaisePropertyChanged(() => FdsDepositLicense);
      }
    }

    private int _selectedCountryIndex;

    /// <summary>
    /// A position in CountriesList; it is -1 when SetPickerIndex finds no match.
    /// </summary>
    public int SelectedCountryIndex
    {
      get { return _selectedCountryIndex; }
      set
      {
        _selectedCountryIndex = value;
        RaisePropertyChanged(() => SelectedCountryIndex);
      }
    }

    private CountriesCodeEnum _selectedCountry;

    /// <summary>
    /// The country that SaveExecute sends as CtrCode; on platforms other than iOS it changes only
    /// through SelectedCountryCommand.
    /// </summary>
    public CountriesCodeEnum SelectedCountry
    {
      get
      {
        return _selectedCountry;
      }
      set
      {
        _selectedCountry = value;
        RaisePropertyChanged(() => SelectedCountry);
      }
    }


    private EditProvisionModel _provision;

    public EditProvisionModel Provision
    {
      get { return _provision; }
      set
      {
        _provision = value;
        RaisePropertyChanged(() => Provision);
      }
    }

    /// <summary>
    /// Filled either by the map-search or by the parcel locker load; both write this one property.
    /// </summary>
    private SaveFdsPclShopHelper _saveFdsPclShop;

    public SaveFdsPclShopHelper SaveFdsPclShop
    {
      get { return _saveFdsPclShop; }
      set
      {
        _saveFdsPclShop = value;
        RaisePropertyChanged(() => SaveFdsPclShop);
      }
    }

    private SaveFdsAddressHelper _saveFdsAddress;

    public SaveFdsAddressHelper SaveFdsAddress
    {
      get { return _saveFdsAddress; }
      set
      {
        _saveFdsAddress = value;
        RaisePropertyChanged(() => SaveFdsAddress);
      }
    }

    /// <summary>
    /// Set only by SelectedDateCommand, so a save sends null as the delivery date unless the user
    /// picks a date.
    /// </summary>
    private string _shippingDate;

    public string ShippingDate
    {
      get { return _shippingDate; }
      set
      {
        _shippingDate = value;
        RaisePropertyChanged(() => ShippingDate);
      }
    }

    private bool _isLateDelivery;

    public bool IsLateDelivery
    {
      get { return _isLateDelivery; }
      set
      {
        _isLateDelivery = value;
        RaisePropertyChanged(() => IsLateDelivery);
      }
    }

    private ObservableCollection<CountriesCodeEnum> _countriesList;

    public ObservableCollection<CountriesCodeEnum> CountriesList
    {
      get { return _countriesList; }
      set
      {
        _countriesList = value;
        RaisePropertyChanged(() => CountriesList);
      }
    }

    private bool _isVisibleDetails;

    public bool IsVisibleDetails
    {
      get { return _isVisibleDetails; }
      set
      {
        _isVisibleDetails = value;
        RaisePropertyChanged(() => IsVisibleDetails);
      }
    }

    /// <summary>
    /// Replaced as a whole rather than changed in place, so bindings see the new dates through
    /// PropertyChanged.
    /// </summary>
    private List<string> _dateList;
    public List<string> DateList
    {
      get { return _dateList; }
      set
      {
        _dateList = value;
        RaisePropertyChanged(() => DateList);
      }
    }


    private string _selectedDate;

    public string SelectedDate
    {
      get { return _selectedDate; }
      set
      {
        _selectedDate = value;
        RaisePropertyChanged(() => SelectedDate);
      }
    }

    /// <summary>
    /// May be -1 after a date load when the current delivery date is not among the allowed dates.
    /// </summary>
    private int _selectedDateIndex;

    public int SelectedDateIndex
    {
      get { return _selectedDateIndex; }
      set
      {
        _selectedDateIndex = value;
        RaisePropertyChanged(() => SelectedDateIndex);
      }
    }

    private bool _isVisibleDeleteButton;

    public bool IsVisibleDeleteButton
    {
      get { return _isVisibleDeleteButton; }
      set
      {
        _isVisibleDeleteButton = value;
        RaisePropertyChanged(() => IsVisibleDeleteButton);
      }
    }

    private string _deniedText;

    public string DeniedText
    {
      get { return _deniedText; }
      set
      {
        _deniedText = value;
        RaisePropertyChanged(() => DeniedText);
      }
    }

    private PclShopItem _pclShop;

    /// <summary>
    /// The shop picked from the text list; SelectParcelShopExecute prefers it over MapPclShop.
    /// </summary>
    public PclShopItem PclShop
    {
      get { return _pclShop; }
      set
      {
        _pclShop = value;
        RaisePropertyChanged(() => PclShop);
      }
    }

    private bool _isVisibleSelector;

    public bool IsVisibleSelector
    {
      get { return _isVisibleSelector; }
      set
      {
        _isVisibleSelector = value;
        RaisePropertyChanged(() => IsVisibleSelector);
      }
    }



    private ObservableCollection<SelectorEnum> _selectorList;

    public ObservableCollection<SelectorEnum> SelectorList
    {
      get { return _selectorList; }
      set
      {
        _selectorList = value;
        RaisePropertyChanged(() => SelectorList);
      }
    }

    /// <summary>
    /// Raises PropertyChanged only when the value really changes, so assigning the current choice
    /// again does nothing.
    /// </summary>
    private SelectorEnum _selectedSelector;

    public SelectorEnum SelectedSelector
    {
      get { return _selectedSelector; }
      set
      {
        if (_selectedSelector != value)
        {
          _selectedSelector = value;
          RaisePropertyChanged(() => SelectedSelector);
        }
      }
    }

    private string _autoCompletedSearchText;

    /// <summary>
    /// Sets SearchText as well, so an empty value also restores MapSearchList through that setter.
    /// </summary>
    public string AutoCompletedSearchText
    {
      get { return _autoCompletedSearchText; }
      set
      {
        _autoCompletedSearchText = value;
        SearchText = _autoCompletedSearchText;
        // At least two characters are needed: "ab" filters the shared unfiltered list on name,
        // city, zip code or address, while "a" or "" gives an empty suggestion list.
        if (_autoCompletedSearchText.Length > 1)
        {
          AutoCompletedMapSearchList =
            new TrulyObservableCollection<PclShopItem>(_allMapSearchItems.Where(
              x => ToLowerName(x.Name).Contains(ToLowerName(_autoCompletedSearchText)) ||
                   ToLowerName(x.City).Contains(ToLowerName(_autoCompletedSearchText)) ||
                   ToLowerName(x.ZipCode).Contains(ToLowerName(_autoCompletedSearchText)) ||
                   ToLowerName(x.Address).Contains(ToLowerName(_autoCompletedSearchText))).ToList());

          // The refresh message is sent in both branches, so the suggestion view also updates when
          // the list is emptied.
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

    private TrulyObservableCollection<PclShopItem> _autoCompletedMapSearchList;

    public TrulyObservableCollection<PclShopItem> AutoCompletedMapSearchList
    {
      get { return _autoCompletedMapSearchList; }
      set
      {
        _autoCompletedMapSearchList = value;
        RaisePropertyChanged(() => AutoCompletedMapSearchList);
      }
    }

    #endregion

    #region Commands

    #region SelectedSelectorCommand

    /// <summary>
    /// Each read of the property returns a new command object; the same holds for every command
    /// below.
    /// </summary>
    public MvxCommand<SelectorEnum> SelectedSelectorCommand
    {
      get
      {
        return new MvxCommand<SelectorEnum>(SelectedSelectorExecute);
      }
    }

    /// <summary>
    /// Reloads the shop list for the chosen selector and replaces the list, map and search
    /// collections.
    /// </summary>
    private void SelectedSelectorExecute(SelectorEnum item)
    {
      // The first call on Windows Phone only clears _isFirst and loads nothing, since
      // LoadProvision has already fetched the type "1" list.
      if (CurrentPlatform == PlatformEnum.WindowsPhone && _isFirst)
      {
        _isFirst = false;
      }
      else
      {
        if (CurrentPlatform == PlatformEnum.Ios) { SelectedSelector = item; }

        DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));

        // ParcelShop asks for list type "1"; every other selector value asks for type "2".
        var type = item == SelectorEnum.ParcelShop ? "1" : "2";
        BrirodorServiceSingleton.Instance.Service.GetPclShops(type,
       (b, data, listStatus) =>
       {
         if (b)
         {
           if (data != null && data.pclshops != null)
           {
             // Same three-collection split as GetMapSearchList, but the refresh message is
             // published on the callback's thread on every platform.
             MapSearchList = new TrulyObservableCollection<PclShopItem>(data.pclshops);

             MapList = new TrulyObservableCollection<PclShopItem>(data.pclshops);

             _allMapSearchItems = new TrulyObservableCollection<PclShopItem>(data.pclshops);

             MessengerService.Publish(new ProvisionMapRefreshMessage(this));
           }

           // Hides the progress bar and returns, so the hide call at the end runs only for
           // failures.
           InvokeOnMainThread(() => DialogService.HideProgressBar());
           return;
         }
         else if (!string.IsNullOrEmpty(listStatus) && data == null)
         {
           InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), listStatus));
         }

         InvokeOnMainThread(() => DialogService.HideProgressBar());
       });
      }
    }

    #endregion

    #region SelectedItemMapCommand

    public MvxCommand<string> SelectedItemMapCommand
    {
      get
      {
        return new MvxCommand<string>(SelectedItemMapExecute);
      }
    }

    /// <summary>
    /// An id selects a shop from the map pins; an empty id only recomputes IsVisibleDetails from
    /// the current MapPclShop.
    /// </summary>
    private void SelectedItemMapExecute(string item)
    {
      if (!string.IsNullOrEmpty(item))
      {
        // SingleOrDefault throws when two shops share the id, so pclshopid values must be unique
        // within MapList.
        var pclShop = MapList.SingleOrDefault(x => x.pclshopid == item);
        if (pclShop != null)
        {
          MapPclShop = pclShop;
          PclShop = null;

          // Always true here because MapPclShop was just set to a non-null shop.
          IsVisibleDetails = MapPclShop != null;
        }
      }
      else
      {     
        IsVisibleDetails = MapPclShop != null;     
      }

    }
    #endregion

    #region SelectedDateCommand
    public MvxCommand<string> SelectedDateCommand
    {
      get { return new MvxCommand<string>(SelectedDateExecute); }
    }

    /// <summary>
    /// Stores the picked date both as the value to save and as the picker's bound value.
    /// </summary>
    private void SelectedDateExecute(string item)
    {
      ShippingDate = item;
      SelectedDate = item;
    }

    #endregion

    #region SaveCommand

    public MvxCommand SaveCommand
    {
      get { return new MvxCommand(SaveExecute); }
    }

    /// <summary>
    /// Sends one save request for each flag set on Provision; each success shows the server
    /// message, closes the popup and publishes the refresh message.
    /// </summary>
    private void SaveExecute()
    {
      // With no connection a message is shown and nothing is sent for any flag.
      if (NetworkService.CheckInternet() == NetworkEnum.None)
      {
        InvokeOnMainThread(
          () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
            SharedTextSource.GetText("NoneInternet")));
        return;
      }

      // Sends the date chosen through SelectedDateCommand and the late delivery flag.
      if (Provision.IsShippingDay)
      {
        var helper = new SaveFdsDateHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.date,
          UserId = Settings.SaveUser.UserId,
          DeliveryDate = ShippingDate,
          LateDelivery = IsLateDelivery,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.SaveFdsDate(helper,
          (b, data, saveStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              Close(this);
              MessengerService.Publish(new RefreshProvisionMenuMessage(this));
            }
            else if (!string.IsNullOrEmpty(saveStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), saveStatus));
            }
          });
      }

      // Sends the edited address fields, but the country comes from SelectedCountry, not from the
      // loaded SaveFdsAddress.CtrCode.
      if (Provision.IsNewAddress)
      {
        var helper = new SaveFdsAddressHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.address,
          UserId = Settings.SaveUser.UserId,
          AltConsigneeName = SaveFdsAddress.AltConsigneeName,
          City = SaveFdsAddress.City,
          CtrCode = SelectedCountry,
          InfoMail = SaveFdsAddress.InfoMail,
          InfoTel = SaveFdsAddress.InfoTel,
          Street = SaveFdsAddress.Street,
          ZipCode = SaveFdsAddress.ZipCode,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.SaveFdsAddress(helper,
          (b, data, saveStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              Close(this);
              MessengerService.Publish(new RefreshProvisionMenuMessage(this));
            }
            else if (!string.IsNullOrEmpty(saveStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), saveStatus));
            }
          });
      }

      // For map search the shop id comes from Settings.SaveParcelShopItem, which
      // SelectParcelShopExecute sets, not from the loaded SaveFdsPclShop.
      if (Provision.IsMapSearch)
      {
        var helper = new SaveFdsPclShopHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.pclshop,
          UserId = Settings.SaveUser.UserId,
          AltConsigneeName = SaveFdsPclShop.AltConsigneeName,
          InfoMail = SaveFdsPclShop.InfoMail,
          InfoTel = SaveFdsPclShop.InfoTel,
          PclShopId = Settings.SaveParcelShopItem.pclshopid,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.SaveFdsPclShop(helper,
          (b, data, pclStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              Close(this);
              MessengerService.Publish(new RefreshProvisionMenuMessage(this));
            }
            else if (!string.IsNullOrEmpty(pclStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), pclStatus));
            }
          });
      }

      // For a parcel locker the shop id is the one loaded by LoadProvision and is sent back as it
      // was received.
      if (Provision.IsParcellocker)
      {
        var helper = new SaveFdsPclShopHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.parcellocker,
          UserId = Settings.SaveUser.UserId,
          AltConsigneeName = SaveFdsPclShop.AltConsigneeName,
          InfoMail = SaveFdsPclShop.InfoMail,
          InfoTel = SaveFdsPclShop.InfoTel,
          PclShopId = SaveFdsPclShop.PclShopId,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.SaveFdsPclShop(helper,
          (b, data, pclStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              Close(this);
              MessengerService.Publish(new RefreshProvisionMenuMessage(this));
            }
            else if (!string.IsNullOrEmpty(pclStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), pclStatus));
            }
          });
      }

      // Sends DeniedText, as loaded or as edited, as the deposit info.
      if (Provision.IsDeniedParcel)
      {
        var helper = new SaveFdsDepositLicenseHelper
        {
          PclId = Settings.SavePclId,
          ReqType = ReqTypeEnum.deposit,
          UserId = Settings.SaveUser.UserId,
          Info = DeniedText,
          Fdspwd = Settings.SaveParcelPassword
        };

        BrirodorServiceSingleton.Instance.Service.SaveFdsDepositLicense(helper,
          (b, data, saveStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              Close(this);
              MessengerService.Publish(new RefreshProvisionMenuMessage(this));
            }
            else if (!string.IsNullOrEmpty(saveStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), saveStatus));
            }
          });
      }
    }
    #endregion

    #region CancelCommand

    public MvxCommand CancelCommand
    {
      get { return new MvxCommand(CancelCommandExecute); }
    }

    /// <summary>
    /// Closes and publishes the same refresh message as a successful save, without sending
    /// anything.
    /// </summary>
    private void CancelCommandExecute()
    {
      Close(this);
      MessengerService.Publish(new RefreshProvisionMenuMessage(this));
    }

    #endregion 

    #region SelectedCountryCommand

    public MvxCommand<CountriesCodeEnum> SelectedCountryCommand
    {
      get
      {
        return new MvxCommand<CountriesCodeEnum>(SelectedCountryExecute);
      }
    }

    private  void SelectedCountryExecute(CountriesCodeEnum item)
    {
      SelectedCountry = item;
    }

    #endregion

    #region DeleteRequestCommand

    public MvxCommand DeleteRequestCommand
    {
      get
      {
        return new MvxCommand(DeleteRequestExecute);
      }
    }

    /// <summary>
    /// One helper object is shared by every delete request; ReqType is set just before each call,
    /// one call per flag set on Provision.
    /// </summary>
    private void DeleteRequestExecute()
    {
      var helper = new DeleteHelper
      {
        Fdspwd = Settings.SaveParcelPassword,
        PclId = Settings.SavePclId,
        UserId = Settings.SaveUser.UserId,
      };

      if (Provision.IsShippingDay)
      {
        helper.ReqType = ReqTypeEnum.date;
        BrirodorServiceSingleton.Instance.Service.DeleteChanges(helper,
          (b, data, deleteStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));

              // A successful delete hides the delete button; the popup stays open, unlike after a
              // save.
              IsVisibleDeleteButton = false;
            }
            else if (!string.IsNullOrEmpty(deleteStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), deleteStatus));
            }

          });
      }
      if (Provision.IsNewAddress)
      {
        helper.ReqType = ReqTypeEnum.address;
        BrirodorServiceSingleton.Instance.Service.DeleteChanges(helper,
          (b, data, deleteStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));

              IsVisibleDeleteButton = false;
            }
            else if (!string.IsNullOrEmpty(deleteStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), deleteStatus));
            }
          });
      }
      if (Provision.IsMapSearch)
      {
        helper.ReqType = ReqTypeEnum.pclshop;
        BrirodorServiceSingleton.Instance.Service.DeleteChanges(helper,
          (b, data, deleteStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              IsVisibleDeleteButton = false;
            }
            else if (!string.IsNullOrEmpty(deleteStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), deleteStatus));
            }
          });
      }
      if (Provision.IsParcellocker)
      {
        helper.ReqType = ReqTypeEnum.parcellocker;
        BrirodorServiceSingleton.Instance.Service.DeleteChanges(helper,
          (b, data, deleteStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              IsVisibleDeleteButton = false;
            }
            else if (!string.IsNullOrEmpty(deleteStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), deleteStatus));
            }
          });
      }
      if (Provision.IsDeniedParcel)
      {
        helper.ReqType = ReqTypeEnum.deposit;
        BrirodorServiceSingleton.Instance.Service.DeleteChanges(helper,
          (b, data, deleteStatus) =>
          {
            if (b)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
              IsVisibleDeleteButton = false;
            }
            else if (!string.IsNullOrEmpty(deleteStatus) && data == null)
            {
              InvokeOnMainThread(
                () => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), deleteStatus));
            }
          });
      }
    }

    #endregion

    #region SelectParcelShopCommand

    public MvxCommand SelectParcelShopCommand
    {
      get
      {
        return new MvxCommand(SelectParcelShopExecute);
      }
    }

    /// <summary>
    /// Stores the chosen shop in Settings, where SaveExecute later reads its pclshopid for a
    /// map-search save.
    /// </summary>
    private void SelectParcelShopExecute()
    {
      // A shop picked from the list wins over one picked on the map, though the select commands
      // normally leave only one of them set.
      if (PclShop != null)
      {
        Settings.SaveParcelShopItem = PclShop;
        
        InvokeOnMainThread(
          () =>
            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
              SharedTextSource.GetText("SelectedParcel") + PclShop.Name));
      }
      else if (MapPclShop != null)
      {
        Settings.SaveParcelShopItem = MapPclShop;
        
        InvokeOnMainThread(
          () =>
            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
              SharedTextSource.GetText("SelectedParcel") + MapPclShop.Name));
      }
      else
      {
        // With no shop picked, only the localized SelectParcel prompt is shown and Settings is
        // unchanged.
        InvokeOnMainThread(
          () =>
            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
              SharedTextSource.GetText("SelectParcel")));
      }
    }
    #endregion

    #region SelectedItemCommand

		public MvxCommand<string> SelectedItemCommand { get { return new MvxCommand<string>(SelectedItemExecute); } }

    /// <summary>
    /// Picks a shop from the visible, possibly filtered, list and clears the map choice.
    /// </summary>
    private void SelectedItemExecute(string item)
    {
      // Off Windows Phone an empty id is ignored and each tap on the same shop toggles its details
      // on or off.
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
        // On Windows Phone the id is not checked for emptiness and details are not toggled;
        // SingleOrDefault throws if the id matches more than one shop.
        var pclShop = MapSearchList.SingleOrDefault(x => x.pclshopid == item);
        if (pclShop != null)
        {
          PclShop = pclShop;
          MapPclShop = null;
        }
      }
    }
    #endregion

    #region ClearCommand

    public MvxCommand ClearCommand
    {
      get { return new MvxCommand(ClearExecute); }
    }

    /// <summary>
    /// The final collection comes from the SearchText setter, which replaces this direct assignment
    /// with a new copy of the shared unfiltered list.
    /// </summary>
    private void ClearExecute()
    {
      MapSearchList = _allMapSearchItems;
      SearchText = string.Empty;
      // Empties the suggestion list and publishes the search refresh message through the
      // AutoCompletedSearchText setter.
      AutoCompletedSearchText = string.Empty;
    }
    #endregion

    #region SearchCommand

    public MvxCommand SearchCommand
    {
      get { return new MvxCommand(SearchExecute); }
    }

    /// <summary>
    /// Filters the full list by name, address, city or zip code using ToLowerName on both sides. A
    /// null or empty SearchText matches every shop, because every string contains "".
    /// </summary>
    private void SearchExecute()
    {
      if(CurrentPlatform== PlatformEnum.Ios)
      {
        Settings.isMapSearchIos = false;
      }

      // The filter is lazy LINQ, but the TrulyObservableCollection constructor enumerates it once,
      // so the result is fixed until the next search.
      MapSearchList = new TrulyObservableCollection<PclShopItem>(_allMapSearchItems.Where(x => ToLowerName(x.Name).Contains(ToLowerName(SearchText)) ||
                     ToLowerName(x.Address).Contains(ToLowerName(SearchText)) ||
                     ToLowerName(x.City).Contains(ToLowerName(SearchText)) ||
                     ToLowerName(x.ZipCode).Contains(ToLowerName(SearchText))));
    }
    #endregion

    #region SelectedParcelCommand

    public MvxCommand<PclShopItem> SelectedParcelCommand
    {
      get { return new MvxCommand<PclShopItem>(SelectedParcelExecute); }
    }

    private void SelectedParcelExecute(PclShopItem item)
    {
      PclShop = item;
    }

    #endregion

    #region AndroidSelectedItemCommand

    public MvxCommand<PclShopItem> AndroidSelectedItemCommand
    {
      get { return new MvxCommand<PclShopItem>(AndroidSelectedItemExecute); }
    }

    /// <summary>
    /// Toggles the details flag of the given item directly; item must not be null.
    /// </summary>
    private void AndroidSelectedItemExecute(PclShopItem item)
    {
      item.IsVisibleDetails = !item.IsVisibleDetails;
    }

    #endregion
    #endregion
  }
}
