// Stand-in for MvvmCross's Android platform: the setup, the splash screen, the view presenter and main-thread dispatcher, view-model loading, the top activity, and the platform parts of the ResourceLoader, Settings and Color plug-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Platform;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Binding.Droid.Binders;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Platform
{
    /// <summary>
    /// Brings the app up once: the framework's services, the app's plug-ins (its bootstrap
    /// actions), the core's application, then the app's converters, target bindings and last
    /// registrations.
    /// </summary>
    public abstract class MvxAndroidSetup
    {
        private static MvxAndroidSetup _instance;

        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; private set; }

        /// <summary>
        /// Creates the app's Setup (the MvxAndroidSetup subclass of the given assembly) and
        /// initializes it, the first time only.
        /// </summary>
        public static void EnsureInitialized(Context applicationContext, Assembly appAssembly)
        {
            if (_instance != null)
            {
                return;
            }
            var setupType = appAssembly.GetTypes().First(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract);
            _instance = (MvxAndroidSetup)Activator.CreateInstance(setupType, applicationContext);
            _instance.Initialize();
        }

        public virtual void Initialize()
        {
            Mvx.RegisterSingleton<IMvxTrace>(CreateDebugTrace());
            var converters = new MvxValueConverterRegistry();
            Mvx.RegisterSingleton<IMvxValueConverterRegistry>(converters);
            Mvx.RegisterSingleton<IMvxValueConverterLookup>(converters);
            Mvx.RegisterSingleton<IMvxPluginManager>(new MvxPluginManager("Droid"));
            var presenter = new MvxAndroidViewPresenter(ViewAssembly);
            Mvx.RegisterSingleton<IMvxViewDispatcher>(presenter);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(presenter);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(MvxAndroidCurrentTopActivity.Instance);
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
            Mvx.RegisterSingleton<IMvxAndroidViewModelLoader>(new MvxAndroidViewModelLoader());
            var targets = new MvxTargetBindingFactoryRegistry();
            Mvx.RegisterSingleton<IMvxAndroidViewBinderFactory>(new MvxAndroidViewBinderFactory(targets, converters));

            foreach (var action in ViewAssembly.CreatableTypes().Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t)))
            {
                ((IMvxBootstrapAction)Activator.CreateInstance(action)).Run();
            }

            CreateApp().Initialize();
            FillValueConverters(converters);
            FillTargetFactories(targets);
            InitializeLastChance();
        }

        protected abstract IMvxApplication CreateApp();

        protected virtual IMvxTrace CreateDebugTrace()
        {
            return null;
        }

        /// <summary>
        /// Every converter class of the app, under its name less "ValueConverter" or "Converter".
        /// </summary>
        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            foreach (var type in ViewAssembly.CreatableTypes().Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t)))
            {
                var name = type.Name.EndsWith("ValueConverter", StringComparison.Ordinal)
                    ? type.Name.Substring(0, type.Name.Length - "ValueConverter".Length)
                    : type.Name.Substring(0, type.Name.Length - "Converter".Length);
                registry.AddOrOverwrite(name, (IMvxValueConverter)Activator.CreateInstance(type));
            }
        }

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        protected virtual void InitializeLastChance()
        {
        }

        private Assembly ViewAssembly
        {
            get { return GetType().Assembly; }
        }
    }
}

namespace Cirrious.MvvmCross.Droid.Views
{
    /// <summary>
    /// The launcher: brings up the app's setup, then starts the app at its registered first view
    /// model.
    /// </summary>
    public abstract class MvxSplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Platform.MvxAndroidSetup.EnsureInitialized(ApplicationContext, GetType().Assembly);
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    /// <summary>
    /// Shows a view model's view, the activity named after it (XViewModel: XView), with the
    /// request in its intent; closes a view model's view when it is on top. Work goes to the main
    /// thread.
    /// </summary>
    public class MvxAndroidViewPresenter : IMvxViewDispatcher
    {
        internal const string ViewModelTypeExtra = "MvxViewModelType";
        internal const string ParameterExtra = "MvxParameter.";
        private readonly Assembly _viewAssembly;

        public MvxAndroidViewPresenter(Assembly viewAssembly)
        {
            _viewAssembly = viewAssembly;
        }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            var viewName = request.ViewModelType.Name.Substring(0, request.ViewModelType.Name.Length - "Model".Length);
            var viewType = _viewAssembly.GetTypes().First(t => t.Name == viewName && typeof(Activity).IsAssignableFrom(t));
            return RequestMainThreadAction(() =>
            {
                var context = MvxAndroidCurrentTopActivity.Instance.Activity ?? Application.Context;
                var intent = new Intent(context, viewType);
                intent.PutExtra(ViewModelTypeExtra, request.ViewModelType.AssemblyQualifiedName);
                foreach (var value in request.ParameterValues)
                {
                    intent.PutExtra(ParameterExtra + value.Key, value.Value);
                }
                context.StartActivity(intent);
            });
        }

        public bool Close(IMvxViewModel viewModel)
        {
            return RequestMainThreadAction(() =>
            {
                var activity = MvxAndroidCurrentTopActivity.Instance.Activity;
                var view = activity as IMvxView;
                if (view != null && view.ViewModel == viewModel)
                {
                    activity.Finish();
                }
            });
        }

        public bool RequestMainThreadAction(Action action)
        {
            if (Looper.MainLooper == null || Looper.MyLooper() == Looper.MainLooper)
            {
                action();
                return true;
            }
            return new Handler(Looper.MainLooper).Post(action);
        }
    }

    /// <summary>
    /// The view model of an activity's intent: the requested type (or the activity's own) built by
    /// the view-model loader with the intent's navigation values.
    /// </summary>
    public class MvxAndroidViewModelLoader : IMvxAndroidViewModelLoader
    {
        public IMvxViewModel Load(Intent intent, Type viewModelTypeHint)
        {
            var extras = intent.Extras;
            var typeName = extras.GetString(MvxAndroidViewPresenter.ViewModelTypeExtra);
            var type = typeName == null ? viewModelTypeHint : Type.GetType(typeName);
            var values = new Dictionary<string, string>();
            foreach (var key in extras.KeySet().Where(k => k.StartsWith(MvxAndroidViewPresenter.ParameterExtra, StringComparison.Ordinal)))
            {
                values[key.Substring(MvxAndroidViewPresenter.ParameterExtra.Length)] = extras.GetString(key);
            }
            return Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(type, values));
        }
    }

    /// <summary>
    /// Follows the app's Mvx activities: the one resumed last is on top until it is destroyed.
    /// </summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public static readonly MvxAndroidCurrentTopActivity Instance = new MvxAndroidCurrentTopActivity();
        private readonly List<Activity> _resumed = new List<Activity>();

        public Activity Activity
        {
            get { lock (_resumed) { return _resumed.LastOrDefault(); } }
        }

        internal void Resumed(Activity activity)
        {
            lock (_resumed)
            {
                _resumed.Remove(activity);
                _resumed.Add(activity);
            }
        }

        internal void Destroyed(Activity activity)
        {
            lock (_resumed)
            {
                _resumed.Remove(activity);
            }
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.ResourceLoader.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<IMvxResourceLoader>(new MvxAndroidResourceLoader());
        }
    }

    /// <summary>
    /// Reads resources from the app's Assets.
    /// </summary>
    public class MvxAndroidResourceLoader : IMvxResourceLoader
    {
        public bool ResourceExists(string resourcePath)
        {
            try
            {
                Application.Context.Assets.Open(resourcePath).Dispose();
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        public string GetTextResource(string resourcePath)
        {
            using (var reader = new StreamReader(Application.Context.Assets.Open(resourcePath)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

namespace EShyMedia.MvvmCross.Plugins.Settings.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.RegisterSingleton<ISettings>(new Settings());
        }
    }

    /// <summary>
    /// The settings kept in the app's shared preferences.
    /// </summary>
    public class Settings : ISettings
    {
        private static ISharedPreferences Preferences
        {
            get { return Application.Context.GetSharedPreferences("Settings", FileCreationMode.Private); }
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            return Preferences.GetString(key, defaultValue);
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            return Preferences.Edit().PutString(key, value).Commit();
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Color.Droid
{
    public class Plugin : IMvxPlugin
    {
        public void Load()
        {
            Mvx.Resolve<IMvxValueConverterRegistry>().AddOrOverwrite("NativeColor", new MvxNativeColorValueConverter());
        }
    }

    /// <summary>
    /// A portable colour as an Android colour.
    /// </summary>
    public class MvxNativeColorValueConverter : MvxValueConverter<Cirrious.CrossCore.UI.MvxColor, global::Android.Graphics.Color>
    {
        protected override global::Android.Graphics.Color Convert(Cirrious.CrossCore.UI.MvxColor value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new global::Android.Graphics.Color(value.R, value.G, value.B, value.A);
        }
    }
}
