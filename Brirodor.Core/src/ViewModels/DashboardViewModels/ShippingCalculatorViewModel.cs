/*
 * Collects parcel dimensions and the origin and destination countries, checks that the three
 * dimensions are filled in, and asks the remote service for a shipping price. Both country lists
 * are built from Settings.SaveAllCountries and start at the user's saved country, and a clear
 * message resets them to it. The country codes in Calculate are set by the selection commands and,
 * on iOS, also by LoadCountriesIndex. CalculateExecute validates the input, sends Calculate, and
 * on success passes the result and the request, both as JSON, to
 * DetailsShippingCalculatorViewModel. Validation failures show through the Is*Error flags, and iOS
 * also receives an explicit message.
 */
using System;
using System.Collections.ObjectModel;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;
using Newtonsoft.Json;
using Brirodor.Core.ServiceModels.Request;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class ShippingCalculatorViewModel : MainViewModel
    {
        private MvxSubscriptionToken _clearToken;
        /// <summary>
        /// This is the request object sent to the service; this class reads Length, Width and
        /// Height from it and writes the country codes, cities and zips.
        /// </summary>
        private CalculatePriceHelper _calculate;

        private ObservableCollection<CountriesCodeEnum> _countriesFromList;
        private ObservableCollection<CountriesCodeEnum> _countriesToList;
        private int _selectedFromCountryIndex;
        private CountriesCodeEnum _selectedFromCountry;
        private int _selectedToCountryIndex;
        private CountriesCodeEnum _selectedToCountry;
        private bool _isLengthError, _isWidthError, _isHeightError;

        public ShippingCalculatorViewModel(IViewModelParams param)
            : base(param)
        {
            Calculate = new CalculatePriceHelper();
            // Two separate collections are built from the same saved country set, so each picker
            // has its own list.
            CountriesFromList = new ObservableCollection<CountriesCodeEnum>(Settings.SaveAllCountries);
            CountriesToList = new ObservableCollection<CountriesCodeEnum>(Settings.SaveAllCountries);
            LoadCountriesIndex();
            SubscribeMessage();
        }

        private void SubscribeMessage()
        {
            // Clearing resets only the country selection; the dimension values in Calculate and
            // the error flags are left as they are.
            _clearToken = MessengerService.Subscribe<ClearCalculateDataMessage>(message => LoadCountriesIndex());
        }

        private void LoadCountriesIndex()
        {
            // IndexOf yields -1 when Settings.SaveCountry is not in the list, so the index
            // properties are then -1.
            SelectedFromCountryIndex = CountriesFromList.IndexOf(Settings.SaveCountry);
            SelectedToCountryIndex = CountriesToList.IndexOf(Settings.SaveCountry);

            // Windows Phone gets only the indexes, and other platforms also get the selected enum
            // values. On iOS the codes are copied into Calculate here as well, so a calculation
            // can be sent before any selection command has run.
            if (CurrentPlatform != PlatformEnum.WindowsPhone)
            {
                SelectedFromCountry = Settings.SaveCountry;
                SelectedToCountry = Settings.SaveCountry;
                if (CurrentPlatform == PlatformEnum.Ios)
                {
                    Calculate.FromCtrCode = Settings.SaveCountry.ToString();
                    Calculate.ToCtrCode = Settings.SaveCountry.ToString();
                }
            }
        }

        public MvxCommand CalculateCommand
        {
            get { return new MvxCommand(CalculateExecute); }
        }

        private void CalculateExecute()
        {
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                // All three checks run on every tap, so every empty dimension is flagged at once.
                // For example, Length "10", Width "" and Height null give IsLengthError false,
                // IsWidthError and IsHeightError true, and isChecked false, so no request is sent.
                // Only null or empty strings fail; whitespace passes.
                var isChecked = true;
                if (string.IsNullOrEmpty(Calculate.Length))
                {
                    IsLengthError =  true;
                    isChecked = false;
                }
                else
                {
                    IsLengthError = false;
                }

                if (string.IsNullOrEmpty(Calculate.Width))
                {
                    IsWidthError =  true;
                    isChecked = false;
                }
                else
                {
                    IsWidthError = false;
                }

                if (string.IsNullOrEmpty(Calculate.Height))
                {
                    IsHeightError =  true;
                    isChecked = false;
                }
                else
                {
                    IsHeightError = false;
                }

                // These fixed city and zip values are written into Calculate on every tap, before
                // the validity check, and are carried in the JSON passed to the details view.
                Calculate.FromCity = "aaa";
                Calculate.FromZip = "1111";
                Calculate.ToCity = "aaa";
                Calculate.ToZip = "1111";

                if (isChecked)
                {
                    DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                    BrirodorServiceSingleton.Instance.Service.CalculatePrice(Calculate, (b, data, calculateStatus) =>
                    {
                        if (b)
                        {
                            // Success
                            if (data != null)
                            {
                                // The service result and the request are serialized to JSON
                                // strings so they can travel as simple navigation values; country
                                // carries the origin code.
                                var jsonResult = JsonConvert.SerializeObject(data);
                                var jsonCalculate = JsonConvert.SerializeObject(Calculate);
                                // Navigation is requested before the progress bar is hidden; a
                                // success with null data only hides the bar.
                                ShowViewModel<DetailsShippingCalculatorViewModel>(new
                                {
                                    calculate = jsonResult,
                                    myNumbers = jsonCalculate,
                                    country = Calculate.FromCtrCode
                                });
                            }
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                        else
                        {
                            // Fail
                            if (!string.IsNullOrEmpty(calculateStatus) && data == null)
                            {
                                // A status box is shown only when the service gave text and no
                                // data, and the bar is hidden on every failure.
                                InvokeOnMainThread(
                                    () =>
                                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                                            calculateStatus));
                            }
                            InvokeOnMainThread(() => DialogService.HideProgressBar());
                        }
                    });
                }
                else
                {
                    // On other platforms the change notifications of the error flags alone update
                    // the view; iOS also gets an explicit refresh message.
                    if (CurrentPlatform == PlatformEnum.Ios)
                    {
                        MessengerService.Publish(new iOSRefreshErrorsMessage(this));
                    }
                }
            }
            else
            {
                // When offline nothing is validated or sent, and only a no-internet box is shown.
                InvokeOnMainThread(
                    () =>
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"),
                            SharedTextSource.GetText("NoneInternet")));
            }
        }

        public MvxCommand<CountriesCodeEnum> SelectedFromCountryCommand
        {
            get { return new MvxCommand<CountriesCodeEnum>(SelectedFromCountryExecute); }
        }

        /// <summary>
        /// Stores the chosen enum's name as the origin code in Calculate; SelectedFromCountry and
        /// its index are not updated here, and the to-country handler works the same way.
        /// </summary>
        private void SelectedFromCountryExecute(CountriesCodeEnum item)
        {
            Calculate.FromCtrCode = item.ToString();
        }

        public MvxCommand<CountriesCodeEnum> SelectedToCountryCommand
        {
            get { return new MvxCommand<CountriesCodeEnum>(SelectedToCountryExecute); }
        }

        private void SelectedToCountryExecute(CountriesCodeEnum item)
        {
            Calculate.ToCtrCode = item.ToString();
        }

        /// <summary>
        /// Replacing Calculate raises one change notification; changes to its own members raise
        /// none from this class.
        /// </summary>
        public CalculatePriceHelper Calculate
        {
            get { return _calculate; }
            set
            {
                _calculate = value;
                RaisePropertyChanged(() => Calculate);
            }
        }

        public ObservableCollection<CountriesCodeEnum> CountriesFromList
        {
            get { return _countriesFromList; }
            set
            {
                _countriesFromList = value;
                RaisePropertyChanged(() => CountriesFromList);
            }
        }

        public ObservableCollection<CountriesCodeEnum> CountriesToList
        {
            get { return _countriesToList; }
            set
            {
                _countriesToList = value;
                RaisePropertyChanged(() => CountriesToList);
            }
        }

        /// <summary>
        /// Each index and value pair is set independently, and nothing here keeps
        /// SelectedFromCountryIndex and SelectedFromCountry in step after LoadCountriesIndex.
        /// </summary>
        public int SelectedFromCountryIndex
        {
            get { return _selectedFromCountryIndex; }
            set
            {
                _selectedFromCountryIndex = value;
                RaisePropertyChanged(() => SelectedFromCountryIndex);
            }
        }
        public CountriesCodeEnum SelectedFromCountry
        {
            get { return _selectedFromCountry; }
            set
            {
                _selectedFromCountry = value;
                RaisePropertyChanged(() => SelectedFromCountry);
            }
        }
        public int SelectedToCountryIndex
        {
            get { return _selectedToCountryIndex; }
            set
            {
                _selectedToCountryIndex = value;
                RaisePropertyChanged(() => SelectedToCountryIndex);
            }
        }
        public CountriesCodeEnum SelectedToCountry
        {
            get { return _selectedToCountry; }
            set
            {
                _selectedToCountry = value;
                RaisePropertyChanged(() => SelectedToCountry);
            }
        }

        /// <summary>
        /// The text is read from SharedTextSource on each get and raises no change notification; it
        /// is paired with the IsLengthError flag, as the width and height texts are with theirs.
        /// </summary>
        public string LengthError
        {
            get { return SharedTextSource.GetText("FillLength"); }
        }

        public bool IsLengthError
        {
            get { return _isLengthError; }
            set
            {
                _isLengthError = value;
                RaisePropertyChanged(() => IsLengthError);
            }
        }

        public string WidthError
        {
            get { return SharedTextSource.GetText("FillWidth"); }
        }

        public bool IsWidthError
        {
            get { return _isWidthError; }
            set
            {
                _isWidthError = value;
                RaisePropertyChanged(() => IsWidthError);
            }
        }

        public string HeightError
        {
            get { return SharedTextSource.GetText("FillHeight"); }
        }

        public bool IsHeightError
        {
            get { return _isHeightError; }
            set
            {
                _isHeightError = value;
                RaisePropertyChanged(() => IsHeightError);
            }
        }
    }
}
