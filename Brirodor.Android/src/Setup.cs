using Android.Content;
using Android.Webkit;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Android.Binding;
using Brirodor.Android.Services;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;

namespace Brirodor.Android
{
    /// <summary>
    /// Brings the app up: the core's App, the plug-ins of Bootstrap/, the converters of
    /// Converters/, the target bindings of Binding/, and the platform services.
    /// </summary>
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext)
            : base(applicationContext)
        {
        }

        protected override IMvxApplication CreateApp()
        {
            return new Core.App();
        }

        protected override IMvxTrace CreateDebugTrace()
        {
            return new DebugTrace();
        }

        /// <summary>
        /// Layouts name each target binding by its class name less "Binding".
        /// </summary>
        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterCustomBindingFactory<WebView>("HtmlText", view => new HtmlTextBinding(view));
            registry.RegisterCustomBindingFactory<ImageView>("ImageViewDrawable", view => new ImageViewDrawableBinding(view));
            registry.RegisterCustomBindingFactory<LinearLayout>("MenuLayoutPadding", view => new MenuLayoutPaddingBinding(view));
            registry.RegisterCustomBindingFactory<TextView>("MenuTextColor", view => new MenuTextColorBinding(view));
        }

        /// <summary>
        /// The services every view model takes, and the address the web service is first asked
        /// at, from the string resource service_url.
        /// </summary>
        protected override void InitializeLastChance()
        {
            Mvx.LazyConstructAndRegisterSingleton<IDialogService, DialogService>();
            Mvx.LazyConstructAndRegisterSingleton<INetworkService, NetworkService>();
            Mvx.LazyConstructAndRegisterSingleton<IPlatform, Platform>();
            Mvx.LazyConstructAndRegisterSingleton<IViewModelParams, ViewModelParams>();
            BrirodorServiceSingleton.Instance.Service.BootstrapUrl = ApplicationContext.Resources.GetString(Resource.String.service_url);
        }
    }
}
