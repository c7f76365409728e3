/*
 * Splash activity that, right after inflating its layout, asks its view model to open the first
 * screen. NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Cirrious.MvvmCross.Droid.Views;
using Brirodor.Core.ViewModels;

namespace Brirodor.Android.Views
{
    [Activity(
        Theme = "@style/Theme.Splash", 
        ScreenOrientation = ScreenOrientation.Portrait,
        ClearTaskOnLaunch = true,
        NoHistory = true)]
    public class ExtendedSplashView : MvxActivity<ExtendedSplashViewModel>
    {
	    protected override void OnCreate(Bundle bundle)
	    {
		    base.OnCreate(bundle);
		    SetContentView(Resource.Layout.ExtendedSplashView);
		    // ViewModel is available here because base.OnCreate has already attached it.
		    ViewModel.NavigateFirstView();
		}
    }
}
