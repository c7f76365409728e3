/*
 * Registers every creatable type whose name ends in "Service" as a lazy singleton under its
 * interfaces, sets up localisation, then starts on the extended splash view model.
 */
using Brirodor.Core.Services;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.ViewModels;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;

using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            var builder = new TextProviderBuilder();
            // One builder instance serves both as the IMvxTextProviderBuilder and as the source of
            // the singleton text provider, so both share its state.
            Mvx.RegisterSingleton<IMvxTextProviderBuilder>(builder);
            Mvx.RegisterSingleton(builder.TextProvider);

            RegisterAppStart<ExtendedSplashViewModel>();
        }
    }
}
