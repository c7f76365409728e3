/*
 * Drives the first-run screen where the user picks a country and a language. When the network is
 * up, the constructor, the refresh command and the next command call GetCountryAndLanguages. If no
 * service address is stored yet, a configuration call first returns the service addresses, and the
 * one matching the saved country is stored. An init call to that address then returns the allowed
 * countries and languages, which fill the bindable lists and Settings. Selections are written
 * straight to Settings, and the next command copies them onto the saved user before it opens
 * AllowViewModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.PopupViewModels
{
    public class CountryAndLanguagesViewModel : MainViewModel
    {
        public CountryAndLanguagesViewModel(IViewModelParams param)
            : base(param)
        {
            // Hungarian resources are loaded whatever language is saved, unlike AllowViewModel,
            // which picks the set from Settings.SaveLanguage.
            param.Builder.LoadResources("Hungarian");
            // Offline, nothing is fetched and both lists stay null. The refresh button is shown so
            // RefreshCommand can retry, and the message is shown through the main thread.
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                IsVisibleRefreshButton = false;
                GetCountryAndLanguages();
            }
            else
            {
                IsVisibleRefreshButton = true;
                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet"));
                });
            }
        }

        /// <summary>
        /// There are two paths. Without a stored service address, the configuration call runs first
        /// and the init call is made from inside its callback, so the two requests run strictly in
        /// order. With an address stored, only the init call runs. Only the init reply sets
        /// CountriesList and LanguagesList.
        /// </summary>
        void GetCountryAndLanguages()
        {
            if (string.IsNullOrEmpty(Settings.SaveUrl))
            {
                BrirodorServiceSingleton.Instance.Service.SaveUrl((b, data, s) =>
                {
                    if (b && data != null)
                    {
                        // These three addresses are stored from this reply and written again by a
                        // successful init reply.
                        Settings.SaveGcc = data.gcc_url;
                        Settings.SaveHelp = data.help_url;
                        Settings.SaveNews = data.news_url;

                        var ctrs = new ObservableCollection<CountriesCodeEnum>();
                        var langs = new ObservableCollection<LanguagesEnum>();

                        // Both lists arrive as comma-separated enum names, e.g. "HU,SK". A name
                        // the enum lacks (the match is case-sensitive) or an empty entry is
                        // skipped.
                        var cc = data.allowed_ctrcodes.Split(',');
                        foreach (var c in cc.Where(x => Enum.IsDefined(typeof(CountriesCodeEnum), x.Trim())))
                            ctrs.Add((CountriesCodeEnum)Enum.Parse(typeof(CountriesCodeEnum), c));

                        var ll = data.allowed_languages.Split(',');
                        foreach (var l in ll.Where(x => Enum.IsDefined(typeof(LanguagesEnum), x.Trim())))
                            langs.Add((LanguagesEnum)Enum.Parse(typeof(LanguagesEnum), l));

                        // Only Settings gets these lists here; the bound lists wait for the init
                        // reply below.
                        Settings.SaveAllCountries = ctrs.ToList();
                        Settings.SaveAllLanguages = langs.ToList();

                        // ToString gives the saved country's enum member name, so ctrcode must
                        // match it exactly, case included. The first match becomes the service
                        // address, and with no match the stored address is left as it was.
                        foreach (var s_url in data.service_urls)
                        {
                            if (s_url.ctrcode == Settings.SaveCountry.ToString())
                            {
                                Settings.SaveUrl = s_url.url;
                                break;
                            }
                        }
                        // The init call goes to the address just chosen, which is passed as the
                        // last argument.
                        BrirodorServiceSingleton.Instance.Service.Init((suc, dat, initStatus) =>
                        {
                            if (suc)
                            {
                                // Success counts only when there is data and the status is empty.
                                // A success flag that comes with status text shows that text and
                                // changes nothing.
                                if (dat != null && string.IsNullOrEmpty(initStatus))
                                {
                                    Settings.SaveGcc = dat.gcc_url;
                                    Settings.SaveHelp = dat.help_url;
                                    Settings.SaveNews = dat.news_url;
                                    // gcc_change is stored as the digit string from GetTimestamp,
                                    // not as a DateTime.
                                    Settings.SaveGccChange = GetTimestamp(dat.gcc_change);

                                    // The lists are filled before they are set, so replies to two calls that
                                    // arrive together each set a whole list instead of adding to one.
                                    var countries = new ObservableCollection<CountriesCodeEnum>();
                                    var languages = new ObservableCollection<LanguagesEnum>();

                                    var cs = dat.allowed_ctrcodes.Split(',');
                                    foreach (var c in cs.Where(x => Enum.IsDefined(typeof(CountriesCodeEnum), x.Trim())))
                                        countries.Add((CountriesCodeEnum)Enum.Parse(typeof(CountriesCodeEnum), c));

                                    var ls = dat.allowed_languages.Split(',');
                                    foreach (var l in ls.Where(x => Enum.IsDefined(typeof(LanguagesEnum), x.Trim())))
                                        languages.Add((LanguagesEnum)Enum.Parse(typeof(LanguagesEnum), l));

                                    CountriesList = countries;
                                    LanguagesList = languages;
                                    Settings.SaveAllCountries = countries.ToList();
                                    Settings.SaveAllLanguages = languages.ToList();

                                    // This reply can replace the address the init call was just
                                    // made with.
                                    foreach (var s_url in dat.service_urls)
                                    {
                                        if (s_url.ctrcode == Settings.SaveCountry.ToString())
                                        {
                                            Settings.SaveUrl = s_url.url;
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), initStatus);
                                    return;
                                }
                            }
                            else if (!string.IsNullOrEmpty(initStatus) && dat == null)
                            {
                                DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), initStatus);
                            }
                        }, Settings.SaveUrl);
                    }
                    else
                    {
                        // Without the configuration the lists stay empty, so a retry is offered.
                        IsVisibleRefreshButton = true;
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("ServerError")));
                    }
                });
            }
            else
            {
                // With an address already stored, the configuration call is skipped and init goes
                // straight to that address. The reply handling below matches the nested one above.
                BrirodorServiceSingleton.Instance.Service.Init((suc, dat, initStatus) =>
                {
                    if (suc)
                    {
                        if (dat != null && string.IsNullOrEmpty(initStatus))
                        {
                            Settings.SaveGcc = dat.gcc_url;
                            Settings.SaveHelp = dat.help_url;
                            Settings.SaveNews = dat.news_url;
                            Settings.SaveGccChange = GetTimestamp(dat.gcc_change);

                            var countries = new ObservableCollection<CountriesCodeEnum>();
                            var languages = new ObservableCollection<LanguagesEnum>();

                            var cs = dat.allowed_ctrcodes.Split(',');
                            foreach (var c in cs.Where(x => Enum.IsDefined(typeof(CountriesCodeEnum), x.Trim())))
                                countries.Add((CountriesCodeEnum)Enum.Parse(typeof(CountriesCodeEnum), c));

                            var ls = dat.allowed_languages.Split(',');
                            foreach (var l in ls.Where(x => Enum.IsDefined(typeof(LanguagesEnum), x.Trim())))
                                languages.Add((LanguagesEnum)Enum.Parse(typeof(LanguagesEnum), l));

                            // Each list is replaced as a whole, which raises one property change
                            // for each list.
                            CountriesList = countries;
                            LanguagesList = languages;
                            Settings.SaveAllCountries = countries.ToList();
                            Settings.SaveAllLanguages = languages.ToList();

                            foreach (var s_url in dat.service_urls)
                            {
                                if (s_url.ctrcode == Settings.SaveCountry.ToString())
                                {
                                    Settings.SaveUrl = s_url.url;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), initStatus);
                            return;
                        }
                    }
                    else if (!string.IsNullOrEmpty(initStatus) && dat == null)
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), initStatus);
                    }
                }, Settings.SaveUrl);
            }
        }

        /// <summary>
        /// Formats as a 4-digit year, then month, day, 24-hour hour, minute, second and 3-digit
        /// milliseconds with no separators, 17 digits in all.
        /// </summary>
        public string GetTimestamp(DateTime value)
        {
            return value.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// Next az alapértelmezett értékekkel
        /// </summary>
        public MvxCommand NextCommand { get { return new MvxCommand(NextExecute); } }

        /// <summary>
        /// Marks the first run as done and clears IsAfterRegistration, so AllowViewModel sends a
        /// user who is not remembered to login. On platforms other than Windows Phone the fetch
        /// after the branch runs whether or not the network check passed. The allow page opens in
        /// every case.
        /// </summary>
        void NextExecute()
        {
            Settings.SaveFirstRun = false;
            Settings.IsAfterRegistration = false;

            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                IsVisibleRefreshButton = false;

                if (CurrentPlatform != PlatformEnum.WindowsPhone)
                {
                    GetCountryAndLanguages();
                }
                // SaveUser is read, changed and assigned back, so the new country and language go
                // through the SaveUser setter.
                var u = Settings.SaveUser;
                u.Country = SelectedCountry;
                u.Languages = SelectedLanguages;
                Settings.SaveUser = u;
            }
            else
            {
                IsVisibleRefreshButton = true;

                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet"));
                });
            }
            if (CurrentPlatform != PlatformEnum.WindowsPhone)
            {
                GetCountryAndLanguages();
            }

            ShowViewModel<AllowViewModel>();
        }

        CountriesCodeEnum _selectedCountry;

        /// <summary>
        /// Selected country
        /// </summary>
        public MvxCommand<CountriesCodeEnum> SelectedCountryCommand { get { return new MvxCommand<CountriesCodeEnum>(SelectedCountryExecute); } }

        /// <summary>
        /// Writes only Settings.SaveCountry. Unlike the SelectedCountry setter it leaves the bound
        /// field alone and raises no change, so NextExecute copies whatever SelectedCountry last
        /// held onto the user.
        /// </summary>
        void SelectedCountryExecute(CountriesCodeEnum item)
        {
            Settings.SaveCountry = item;
        }

        LanguagesEnum _selectedLanguages;

        /// <summary>
        /// Selected languages
        /// </summary>
        public MvxCommand<LanguagesEnum> SelectedLanguagesCommand { get { return new MvxCommand<LanguagesEnum>(SelectedLanguagesExecute); } }

        /// <summary>
        /// Works like SelectedCountryExecute but for the language. AllowViewModel picks its
        /// resource set from the value stored here.
        /// </summary>
        void SelectedLanguagesExecute(LanguagesEnum item)
        {
            Settings.SaveLanguage = item;
        }

        #region Eventek
        public override MvxCommand RefreshCommand { get { return new MvxCommand(RefreshExecute); } }

        void RefreshExecute()
        {
            // Offline, IsVisibleRefreshButton is left unchanged and only the message is shown
            // again.
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                IsVisibleRefreshButton = false;
                GetCountryAndLanguages();
            }
            else
            {
                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet"));
                });
            }
        }
        #endregion

        #region Osztályváltozók
        public CountriesCodeEnum SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                _selectedCountry = value;
                // The setter keeps the field and Settings.SaveCountry in step, so a bound
                // selection is saved at once.
                Settings.SaveCountry = value;
                RaisePropertyChanged(() => SelectedCountry);
            }
        }

        public LanguagesEnum SelectedLanguages
        {
            get
            {
                return _selectedLanguages;
            }
            set
            {
                _selectedLanguages = value;
                Settings.SaveLanguage = value;
                RaisePropertyChanged(() => SelectedLanguages);
            }
        }

        /// <summary>
        /// Stays null until a successful init reply replaces it.
        /// </summary>
        ObservableCollection<CountriesCodeEnum> _countriesList;

        /// <summary>
        /// Tartalmazza az országok listáját, melyből majd napvá lesznek tudva a jelenleg aktív országok
        /// </summary>
        public ObservableCollection<CountriesCodeEnum> CountriesList
        {
            get
            {
                return _countriesList;
            }
            set
            {
                _countriesList = value;
                RaisePropertyChanged(() => CountriesList);
            }
        }

        ObservableCollection<LanguagesEnum> _languagesList;

        /// <summary>
        /// Tartalmazza a nyelvek listáját, melyből majd napvá 
        /// lesznek tudva a jelenleg aktív országokhoz tartozó nyelvek
        /// </summary>
        public ObservableCollection<LanguagesEnum> LanguagesList
        {
            get
            {
                return _languagesList;
            }
            set
            {
                _languagesList = value;
                RaisePropertyChanged(() => LanguagesList);
            }
        }
        #endregion
    }
}
