using Android.App;
using Android.Content.PM;
using Cirrious.MvvmCross.Droid.Views;

namespace Brirodor.Android.Views
{
    /// <summary>
    /// The launcher: brings up Setup, whose app starts at ExtendedSplashView; NoHistory drops it
    /// from the back stack.
    /// </summary>
    [Activity(
        MainLauncher = true,
        Theme = "@style/Theme.Splash",
        ScreenOrientation = ScreenOrientation.Portrait,
        NoHistory = true)]
    public class SplashScreen : MvxSplashScreenActivity
    {
    }
}
