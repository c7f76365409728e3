/*
 * Persists app settings as JSON strings in a key-value store from the MvvmCross settings plugin,
 * which is resolved once and cached. Every property follows one pattern: the getter reads the
 * stored text for its key, passing a precomputed default JSON, and deserializes it to the property
 * type; the setter serializes the new value and writes it under the same key. Reads and writes go
 * straight to the store, so there is no in-memory copy to keep in sync, apart from a few public
 * static flags that are never persisted. The store must be registered before any property is
 * touched.
 */
using System.Collections.Generic;
using Cirrious.CrossCore;
using EShyMedia.MvvmCross.Plugins.Settings;
using Brirodor.Core.Enums;
using Brirodor.Core.Models;
using Brirodor.Core.ServiceModels.ModelItems;
using Newtonsoft.Json;


namespace Brirodor.Core.Services
{
    public static class Settings
    {
        /// <summary>
        /// The default JSON texts are built once when the class is initialized and passed as the
        /// fallback to GetValueOrDefault, so a key that was never written reads back as these
        /// values after deserialization.
        /// </summary>
        static readonly string CountryDefault = JsonConvert.SerializeObject(CountriesCodeEnum.HU);
        static readonly string LanguagesDefault = JsonConvert.SerializeObject(LanguagesEnum.HU);
        /// <summary>
        /// The default user is whatever the parameterless UserModel constructor produces when the
        /// class is initialized; it is serialized here and rebuilt as a new instance on each read.
        /// </summary>
        static readonly string UserDefault = JsonConvert.SerializeObject(new UserModel());
        static readonly string FirstRunDefault = JsonConvert.SerializeObject(true);
        static readonly string EnableCountriesDefault = JsonConvert.SerializeObject(new List<CountriesCodeEnum>());
        static readonly string EnableLanguagesDefault = JsonConvert.SerializeObject(new List<LanguagesEnum>());
        /// <summary>
        /// String defaults round-trip to an empty string, not null, so unwritten text settings read
        /// as empty; only an explicit write of null makes them read as null.
        /// </summary>
        static readonly string PclIdDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string PclShopItemDefault = JsonConvert.SerializeObject(new PclShopItem());
        static readonly string GccDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string HelpDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string NewsDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string GccChangeDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string ParcelPasswordDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string ImageDefault = JsonConvert.SerializeObject(new List<ImageItem>());
        static readonly string UrlDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string BackDefault = JsonConvert.SerializeObject(true);
        static readonly string AllowDefault = JsonConvert.SerializeObject(true);
        static readonly string WpRegDefault = JsonConvert.SerializeObject(true);
        static readonly string WpRegTextDefault = JsonConvert.SerializeObject(string.Empty);
        static readonly string WpBuyDefault = JsonConvert.SerializeObject(true);
        static readonly string WpBuyTextDefault = JsonConvert.SerializeObject(string.Empty);

        /// <summary>
        /// Cache for the settings store; it stays null until AppSettings is first read.
        /// </summary>
        static ISettings _settings;
        /// <summary>
        /// These four flags live only in memory: they are not written to the store, start false in
        /// every process and are shared by all callers of this static class.
        /// </summary>
        public static bool backTwoView = false;
        public static bool isMapSearchIos = false;
        public static bool IsAfterRegistration = false;
        public static bool isFirstExtended = false;

        static ISettings AppSettings
        {
            // Resolves the singleton from the MvvmCross container on first use and reuses it
            // afterwards, so the ISettings registration has to exist before the first property
            // access.
            get { return _settings ?? (_settings = Mvx.GetSingleton<ISettings>()); }
        }


        /// <summary>
        /// These strings are the stored keys; renaming one makes previously saved values
        /// unreachable, and two properties sharing a key would overwrite each other's JSON.
        /// </summary>
        const string FirstRunKey = "firstRunKey";
        const string CountryKey = "countryKey";
        const string LanguagesKey = "languagesKey";
        const string UserKey = "userKey";
        const string EnableCountriesKey = "enableCountriesKey";
        const string EnableLanguagesKey = "enableLanguagesKey";
        const string PclIdKey = "pclIdKey";
        const string PclShopItemKey = "pclShopItemKey";
        const string GccKey = "gccKey";
        const string HelpKey = "helpKey";
        const string NewsKey = "newsKey";
        const string GccChangeKey = "gccChangeKey";
        const string ParcelPasswordKey = "parcelPasswordKey";
        const string ImageKey = "imageKey";
        const string UrlKey = "urlKey";
        const string BackKey = "backKey";
        const string AllowKey = "allowKey";
        const string WpRegKey = "wpRegKey";
        const string WpRegTextKey = "wpRegTextKey";
        const string WpBuyKey = "wpBuyKey";
        const string WpBuyTextKey = "wpBuyTextKey";

        
        /// <summary>
        /// Example: with nothing saved, the read gets CountryDefault, which deserializes to
        /// CountriesCodeEnum.HU; after another country is assigned, the setter stores its JSON and
        /// later reads return that country.
        /// </summary>
        public static CountriesCodeEnum SaveCountry
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(CountryKey, CountryDefault);
                var model = JsonConvert.DeserializeObject<CountriesCodeEnum>(json);
                return model;
            }
            set
            {
                string asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(CountryKey, asJson);
            }
        }

        /// <summary>
        /// Same read and write path as SaveCountry, with LanguagesEnum.HU as the value returned
        /// before any write.
        /// </summary>
        public static LanguagesEnum SaveLanguage
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(LanguagesKey, LanguagesDefault);
                var model = JsonConvert.DeserializeObject<LanguagesEnum>(json);
                return model;
            }
            set
            {
                string asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(LanguagesKey, asJson);
            }
        }

        /// <summary>
        /// Each read deserializes a new UserModel, so changing the returned object's properties
        /// stores nothing; the modified object has to be assigned back through the setter.
        /// </summary>
        public static UserModel SaveUser
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(UserKey, UserDefault);
                var model = JsonConvert.DeserializeObject<UserModel>(json);
                return model;
            }
            set
            {
                // Assigning null stores the JSON null, and later reads then return null rather
                // than the default user.
                string asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(UserKey, asJson);
            }
        }


        /// <summary>
        /// Reads true until false is written through this setter, the only code path that changes
        /// the stored value.
        /// </summary>
        public static bool SaveFirstRun
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(FirstRunKey, FirstRunDefault);
                var model = JsonConvert.DeserializeObject<bool>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(FirstRunKey, asJson);
            }
        }

        /// <summary>
        /// Defaults to true like SaveFirstRun; a bool is stored as the JSON text true or false.
        /// </summary>
        public static bool SaveAllowPage
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(AllowKey, AllowDefault);
                var model = JsonConvert.DeserializeObject<bool>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(AllowKey, asJson);
            }
        }

        /// <summary>
        /// Starts as an empty list; each read builds a new list, so Add or Remove on the returned
        /// list is lost unless the list is assigned back.
        /// </summary>
        public static List<CountriesCodeEnum> SaveAllCountries
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(EnableCountriesKey, EnableCountriesDefault);
                var model = JsonConvert.DeserializeObject<List<CountriesCodeEnum>>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(EnableCountriesKey, asJson);
            }
        }

        /// <summary>
        /// Same copy-on-read rule as SaveAllCountries, applied to languages.
        /// </summary>
        public static List<LanguagesEnum> SaveAllLanguages
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(EnableLanguagesKey, EnableLanguagesDefault);
                var model = JsonConvert.DeserializeObject<List<LanguagesEnum>>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(EnableLanguagesKey, asJson);
            }
        }

        /// <summary>
        /// The WpReg and WpBuy pairs each hold a flag defaulting to true and a text defaulting to
        /// empty, stored under separate keys, so writing one half leaves the other unchanged.
        /// </summary>
        public static bool SaveWpReg
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(WpRegKey, WpRegDefault);
                var model = JsonConvert.DeserializeObject<bool>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(WpRegKey, asJson);
            }
        }

        public static string SaveWpRegText
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(WpRegTextKey, WpRegTextDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(WpRegTextKey, asJson);
            }
        }

        public static bool SaveWpBuy
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(WpBuyKey, WpBuyDefault);
                var model = JsonConvert.DeserializeObject<bool>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(WpBuyKey, asJson);
            }
        }

        public static string SaveWpBuyText
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(WpBuyTextKey, WpBuyTextDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(WpBuyTextKey, asJson);
            }
        }

        public static string SavePclId
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(PclIdKey, PclIdDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(PclIdKey, asJson);
            }
        }

        /// <summary>
        /// The default shop item is serialized from a fresh PclShopItem at class initialization; as
        /// with SaveUser, edits to a returned instance persist only after reassignment.
        /// </summary>
        public static PclShopItem SaveParcelShopItem
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(PclShopItemKey, PclShopItemDefault);
                var model = JsonConvert.DeserializeObject<PclShopItem>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(PclShopItemKey, asJson);
            }
        }

        public static string SaveGcc
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(GccKey, GccDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                // Writes the serialized value in one expression but stores the same JSON form as
                // the other string properties.
                AppSettings.AddOrUpdateValue(GccKey, JsonConvert.SerializeObject(value));
            }
        }

        public static string SaveHelp
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(HelpKey, HelpDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(HelpKey, asJson);
            }
        }

        public static string SaveNews
        {
            get
            {
                // Condensed form of the same read: fetch by key with the empty-string fallback,
                // then deserialize.
                return JsonConvert.DeserializeObject<string>(AppSettings.GetValueOrDefault(NewsKey, NewsDefault));
            }
            set
            {
                AppSettings.AddOrUpdateValue(NewsKey, JsonConvert.SerializeObject(value));
            }
        }

        public static string SaveGccChange
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(GccChangeKey, GccChangeDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(GccChangeKey, asJson);
            }
        }

        public static string SaveParcelPassword
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(ParcelPasswordKey, ParcelPasswordDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(ParcelPasswordKey, asJson);
            }
        }

        /// <summary>
        /// Image items follow the list rule of SaveAllCountries: empty by default and a new list on
        /// every read.
        /// </summary>
        public static List<ImageItem> SaveImageItems
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(ImageKey, ImageDefault);
                var model = JsonConvert.DeserializeObject<List<ImageItem>>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(ImageKey, asJson);
            }
        }

        public static string SaveUrl
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(UrlKey, UrlDefault);
                var model = JsonConvert.DeserializeObject<string>(json);
                return model;
            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);
                AppSettings.AddOrUpdateValue(UrlKey, asJson);
            }
        }

        /// <summary>
        /// Defaults to true, like SaveAllowPage; the setter overwrites any earlier value under
        /// BackKey.
        /// </summary>
        public static bool SaveBack
        {
            get
            {
                var json = AppSettings.GetValueOrDefault(BackKey, BackDefault);
                var model = JsonConvert.DeserializeObject<bool>(json);

                return model;

            }
            set
            {
                var asJson = JsonConvert.SerializeObject(value);

                 AppSettings.AddOrUpdateValue(BackKey, asJson);
            }
        }

    }
}
