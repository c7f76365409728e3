/*
 * Drives the account screen, where a user edits email, password, country and language. On a
 * refresh or account message it loads the user's email from the service and points the country and
 * language pickers at the saved user's values. EditCommand checks the fields and sends a
 * modification request. Its callback saves the chosen country and language into Settings, then
 * starts a two-step refresh: a SaveUrl call picks the service address for the saved country, and
 * an Init call to that address reloads allowed countries, languages and URLs into Settings and the
 * bound lists. Service results arrive through callbacks, and most dialog updates are pushed to the
 * main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class AccountViewModel : MainViewModel
    {
        /// <summary>
        /// Both subscription tokens are kept in fields for the life of the view model, because an
        /// MvvmCross messenger subscription stays active only while its token is still referenced.
        /// </summary>
        MvxSubscriptionToken _refreshToken;
        MvxSubscriptionToken _getToken;
        private int _selectedCountryIndex;
        private int _selectedLanguagesIndex;
        private LanguagesEnum _selectedLanguages;
        private CountriesCodeEnum _selectedCountry;
        private ObservableCollection<CountriesCodeEnum> _countriesList;
        private ObservableCollection<LanguagesEnum> _languagesList;
        private string _email;
        private string _password;
        private string _passwordAgain;
        private bool _isVisiblePasswordAgain;

        public AccountViewModel(IViewModelParams param) : base(param)
        {
            // Subscribing comes first. The two lists must be filled from Settings before
            // SetPickerIndex, which looks up positions in them.
            SubscriptionMessage();                              
            CountriesList = new ObservableCollection<CountriesCodeEnum>(Settings.SaveAllCountries);
            LanguagesList = new ObservableCollection<LanguagesEnum>(Settings.SaveAllLanguages);
            SetPickerIndex();
            // All three error flags start cleared and the confirmation field starts hidden. On
            // platforms other than iOS the Password setter shows that field once a password is
            // typed.
            IsEmailError = false;
            IsPasswordError = false;
            IsPassAgainError = false;
            IsVisiblePasswordAgain = false;
        }

        void SubscriptionMessage()
        {
            // A refresh message reloads without checking the network. An account message checks
            // the network first and, when offline, asks for the refresh button to be shown
            // instead.
            _refreshToken = MessengerService.Subscribe<RefreshMessage>(message =>
            {
                // GetUser only starts the request. SetPickerIndex then runs at once with the
                // values already in Settings.SaveUser, because the response updates only the
                // email.
                GetUser();
                SetPickerIndex();
            });
            _getToken = MessengerService.Subscribe<AccountMessage>(message =>
            {
                if (NetworkService.CheckInternet() == NetworkEnum.Available)
                {
                    GetUser();
                    SetPickerIndex();
                }
                else
                {
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
                                
            });
        }

        void SetPickerIndex()
        {
            // IndexOf gives -1 when the saved country or language is not in the current list, for
            // example after the allowed list has shrunk.
            SelectedCountryIndex = CountriesList.IndexOf(Settings.SaveUser.Country);
            SelectedLanguagesIndex = LanguagesList.IndexOf(Settings.SaveUser.Languages);
            // The selected values are copied from the saved user even when their index is -1, so a
            // later edit still sends the saved choice.
            SelectedCountry = Settings.SaveUser.Country;
            SelectedLanguages = Settings.SaveUser.Languages;
        }

        private void GetUser()
        {
            var getUserHelper = new UserHelper { UserId = Settings.SaveUser.UserId };
            // The progress bar shown here is hidden by GetUserGet on both its success and failure
            // paths.
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            BrirodorServiceSingleton.Instance.Service.GetUser(getUserHelper, GetUserGet);
        }

        /// <summary>
        /// Получить названия стран и языков
        /// </summary>
        ///  <param name="countryCode">Код страны</param>
        private void GetCountryAndLanguages(string countryCode)
        {  
            // The lambda captures countryCode, so GetCountryLanguage can later pick the service
            // address for the country that was current when this call was made.
            BrirodorServiceSingleton.Instance.Service.SaveUrl((b, data, status) => GetCountryLanguage(b, data, status, countryCode));
        }

        /// <summary>
        /// Метод конвертирует DateTime в строку
        /// </summary>
        /// <param name="value">Дата/Время</param>
        public string GetTimestamp(DateTime value)
        {
            // Gives a 17-digit string: four-digit year, then month, day, 24-hour hour, minutes,
            // seconds and milliseconds, each zero-padded. Because the width is fixed, sorting the
            // strings also sorts them by time.
            return value.ToString("yyyyMMddHHmmssfff");
        }

        public MvxCommand EditCommand
        {
            get
            {
                // A new command object is built on every read of the property.
                return new MvxCommand(EditExecute);
            }
        }
       /// <summary>
       /// Метод вызова модификации пользовательских данных.
       /// Проверяет заполнены ли поля обязательные к заполнению.
       /// </summary>
        private void EditExecute()
        {
            // When offline, nothing is checked and only the no-internet message is shown.
            if (NetworkService.CheckInternet() == NetworkEnum.Available)
            {
                bool isCorrect = true;
                // An empty email sets IsEmailError and blocks the request. A filled one clears the
                // flag before its format is checked.
                if (!string.IsNullOrEmpty(Email))
                {
                    IsEmailError = false;
                    if (!CheckEmail.CheckEmailAddress(Email))
                    {
                        // A malformed address leaves IsEmailError false; only this message reports
                        // the problem.
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("WrongEmail"));
                        isCorrect = false;
                    }
                }
                else
                {
                    IsEmailError = true;
                    isCorrect = false;
                }
               
                // An empty Password skips all password checks. The password error flags keep their
                // earlier values, and the request can go out with empty Password and PwdAgain, so
                // the email can be changed alone.
                if ( ! string.IsNullOrEmpty(Password))
                {
                    // было заполнено только 1 поле  - невозможно изменить пароль
                    if (string.IsNullOrEmpty(Password))
                    {
                        isCorrect = false;
                    }
                    else
                    {
                        IsPasswordError = false;
                    }
                    // With Password "abc" and an empty PasswordAgain, IsPassAgainError is set and
                    // no request is sent.
                    if (string.IsNullOrEmpty(PasswordAgain))
                    {
                        IsPassAgainError = true;
                        isCorrect = false;
                    }
                    else
                    {
                        IsPassAgainError = false;
                    }
                    // пароли не совпадают
                    if ( ! string.IsNullOrEmpty(Password) && ! string.IsNullOrEmpty(PasswordAgain) && Password != PasswordAgain)
                    {
                        // With Password "abc" and PasswordAgain "abd", both fields are filled, so
                        // no flag is set, but this message appears and the request is held back.
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("WrongPasswords")));
                        isCorrect = false;
                    }
                }

                // Every check runs before this test, so one pass can raise several flags at once,
                // for example an empty email together with an empty confirmation.
                if (isCorrect)
                {
                    var userHelper = new UserModifyHelper
                    {
                        Email = Email,
                        Password = Password,
                        PwdAgain = PasswordAgain,
                        UserId = Settings.SaveUser.UserId
                    };
                    DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                    // UserModificationPost handles the reply and hides the progress bar shown just
                    // above.
                    BrirodorServiceSingleton.Instance.Service.ModificationUser(userHelper,UserModificationPost);
                }
            }
            // нет сети
            else
            {
                InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet")));
            }
        }

        public MvxCommand<CountriesCodeEnum> SelectedCountryCommand
        {
            get
            {
                return new MvxCommand<CountriesCodeEnum>(SelectedCountryExecute);
            }
        }

        /// <summary>
        /// Picking a country or language only changes the selection here. Nothing reaches Settings
        /// until a successful modification response arrives.
        /// </summary>
        private void SelectedCountryExecute(CountriesCodeEnum item)
        {
            SelectedCountry = item;
        }

        public MvxCommand<LanguagesEnum> SelectedLanguagesCommand
        {
            get
            {
                return new MvxCommand<LanguagesEnum>(SelectedLanguagesExecute);
            }
        }

        private void SelectedLanguagesExecute(LanguagesEnum item)
        {
            SelectedLanguages = item;
        }

        public int SelectedCountryIndex
        {
            get
            {
                return _selectedCountryIndex;
            }
            set
            {
                _selectedCountryIndex = value;
                RaisePropertyChanged(() => SelectedCountryIndex);
            }
        }

        public int SelectedLanguagesIndex
        { 
            get
            {
                return _selectedLanguagesIndex;
            }
            set
            {
                _selectedLanguagesIndex = value;
                RaisePropertyChanged(() => SelectedLanguagesIndex);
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
                RaisePropertyChanged(()=> SelectedLanguages);
            }
        }

        public CountriesCodeEnum SelectedCountry
        {
            get
            {
                return _selectedCountry;
            }
            set
            {
                _selectedCountry = value;
                RaisePropertyChanged(()=> SelectedCountry);
            }
        }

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

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                // On platforms other than iOS, the confirmation field appears while Password is
                // non-empty. On iOS, each change to Password clears the confirmation error
                // instead.
                if (PlatformEnum.Ios != CurrentPlatform)
                {
                    IsVisiblePasswordAgain = !string.IsNullOrEmpty(value);
                }
                if (CurrentPlatform == PlatformEnum.Ios)
                {
                    IsPassAgainError = false;
                }                
                RaisePropertyChanged(() => Password);
            }
        }

        public string PasswordAgain
        {
            get
            {
                return _passwordAgain;
            }
            set
            {
                _passwordAgain = value;
                RaisePropertyChanged(() => PasswordAgain);
            }
        }
        public bool IsVisiblePasswordAgain
        {
            get
            {
                return _isVisiblePasswordAgain;
            }
            set
            {
                _isVisiblePasswordAgain = value;
                RaisePropertyChanged(() => IsVisiblePasswordAgain);
            }
        }

        /// <summary>
        /// Called with the outcome of GetUser: the success flag, the email payload and a status
        /// text. It mirrors the email into the bound property and the saved user, and tells other
        /// listeners through RefreshEmailMessage.
        /// </summary>
        private void GetUserGet(bool b, EmailData data, string userStatus)
        {
            if(b)
            {
                if (data != null)
                {
                    Email = data.email;
                    // The changed model is assigned back to Settings.SaveUser rather than only
                    // edited in place.
                    var model = Settings.SaveUser;
                    model.Email = data.email;
                    Settings.SaveUser = model;
                    MessengerService.Publish(new RefreshEmailMessage(this));                  
                }
                InvokeOnMainThread(()=>DialogService.HideProgressBar());
            }
            else
            {
                // The status text is shown only when it is non-empty and no payload came back.
                // Otherwise the failure is silent apart from hiding the progress bar.
                if (!string.IsNullOrEmpty(userStatus) && data == null)
                {
                    InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), userStatus));
                }

                InvokeOnMainThread(() => DialogService.HideProgressBar());
            }
        }

        /// <summary>
        /// Handles the reply to ModificationUser. The selected country and language are written to
        /// Settings only when the reply carries data.
        /// </summary>
        private void UserModificationPost(bool b, MessageData data, string userStatus)
        {
            if(b)
            {
                if (data != null)
                {
                    // Only a real language change saves the new language, adds the logout notice
                    // to the server message and clears IsLoadedLanguage.
                    if (Settings.SaveLanguage != SelectedLanguages)
                    {
                        Settings.SaveLanguage = SelectedLanguages;
                        InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message + " " + SharedTextSource.GetText("LogoutLanguageText")));
                        IsLoadedLanguage = false;
                    }
                    else
                    {
                       InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message));
                    }
                    // The country is saved whether or not the language changed, and the saved user
                    // gets both selections.
                    Settings.SaveCountry = SelectedCountry;
                    var model = Settings.SaveUser;
                    model.Country = SelectedCountry;
                    model.Languages = SelectedLanguages;
                    Settings.SaveUser = model;
                }
                // The refresh runs on every successful reply, even one with no data. In that case
                // Settings.SaveCountry still holds the old country.
                GetCountryAndLanguages(Settings.SaveCountry.ToString());
                InvokeOnMainThread(() => DialogService.HideProgressBar());
            }
            else
            {
                if (!string.IsNullOrEmpty(userStatus) && data == null)
                {
                    InvokeOnMainThread(() => DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), userStatus));
                }

                InvokeOnMainThread(() => DialogService.HideProgressBar());
            }
        }

        /// <summary>
        /// Handles the SaveUrl reply. A first pass stores URLs, allowed lists and the service
        /// address in Settings. Then Init is called on that address, and a second pass refreshes
        /// Settings and the bound picker lists from its answer.
        /// </summary>
        private void GetCountryLanguage(bool b, InitData data, string status, string countryCode)
        {
            if (b && data != null)
            {
                Settings.SaveGcc = data.gcc_url;
                Settings.SaveHelp = data.help_url;
                Settings.SaveNews = data.news_url;
                // This first pass fills local collections that go only to Settings; the bound
                // CountriesList and LanguagesList are replaced only in the Init callback.
                var countries = new ObservableCollection<CountriesCodeEnum>();
                var languagesItems = new ObservableCollection<LanguagesEnum>();
                // The allowed codes arrive as one comma-separated string, and only the parts that
                // name an enum member, surrounding spaces aside, are kept, so an unknown name or an
                // empty part such as one left by a trailing comma is skipped.
                var listCountries = data.allowed_ctrcodes.Split(',');
                foreach (var country in listCountries.Where(x => Enum.IsDefined(typeof (CountriesCodeEnum), x.Trim())))
                {
                    countries.Add((CountriesCodeEnum) Enum.Parse(typeof (CountriesCodeEnum), country));
                }
                var listLanguages = data.allowed_languages.Split(',');
                foreach (var language in listLanguages.Where(x => Enum.IsDefined(typeof (LanguagesEnum), x.Trim())))
                {
                    languagesItems.Add((LanguagesEnum) Enum.Parse(typeof (LanguagesEnum), language));
                }
               
                Settings.SaveAllCountries = countries.ToList();
                Settings.SaveAllLanguages = languagesItems.ToList();

                // The first service URL whose country code matches the saved country wins. If none
                // matches, Settings.SaveUrl keeps its previous value.
                foreach (var url in data.service_urls)
                {
                    if (url.ctrcode == Settings.SaveCountry.ToString())
                    {
                        Settings.SaveUrl = url.url;
                        break;
                    }
                }
                // Init receives Settings.SaveUrl as just chosen above, so the second request goes
                // to the address for the saved country.
                BrirodorServiceSingleton.Instance.Service.Init((suc, dat, initStatus) =>
                {
                    if (suc)
                    {
                        // Success needs both a payload and an empty status. A payload with a
                        // non-empty status shows that status and changes nothing.
                        if (dat != null && string.IsNullOrEmpty(initStatus))
                        {
                            Settings.SaveGcc = dat.gcc_url;
                            Settings.SaveHelp = dat.help_url;
                            Settings.SaveNews = dat.news_url;
                            // The gcc_change time is stored in the 17-digit form made by
                            // GetTimestamp.
                            Settings.SaveGccChange = GetTimestamp(dat.gcc_change);
                            // New collections are assigned first, so the bound pickers are told
                            // the lists changed. Then each allowed value is added one by one.
                            CountriesList = new ObservableCollection<CountriesCodeEnum>();
                            LanguagesList = new ObservableCollection<LanguagesEnum>();
                            var list = dat.allowed_ctrcodes.Split(',');
                            foreach (var country in list.Where(x => Enum.IsDefined(typeof (CountriesCodeEnum), x.Trim())))
                            {
                                CountriesList.Add((CountriesCodeEnum) Enum.Parse(typeof (CountriesCodeEnum), country));
                            }
                            var languages = dat.allowed_languages.Split(',');
                            foreach (var language in languages.Where(x => Enum.IsDefined(typeof (LanguagesEnum), x.Trim())))
                            {
                                LanguagesList.Add((LanguagesEnum) Enum.Parse(typeof (LanguagesEnum), language));
                            }
                            Settings.SaveAllCountries = CountriesList.ToList();
                            Settings.SaveAllLanguages = LanguagesList.ToList();
                            foreach (var url in dat.service_urls)
                            {
                                // Here the address is chosen by the countryCode argument captured
                                // when the refresh began, not by Settings.SaveCountry as in the
                                // first pass.
                                if (url.ctrcode == countryCode)
                                {
                                    Settings.SaveUrl = url.url;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), initStatus);
                        }
                    }
                    else
                    {
                        // On failure the status is shown only when it is non-empty and no payload
                        // came back.
                        if (!string.IsNullOrEmpty(initStatus) && dat == null)
                        {
                            DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), initStatus);
                        }
                    }
                }
                    , Settings.SaveUrl);
            }        
        }
    }
}
