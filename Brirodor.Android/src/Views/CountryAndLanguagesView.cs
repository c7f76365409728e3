namespace Brirodor.Android.Views
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using Cirrious.MvvmCross.Droid.Views;
    using Brirodor.Core.ViewModels.PopupViewModels;

    /// <summary>
    /// First run: the country and language pickers. NoHistory drops it once the terms open.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class CountryAndLanguagesView : MvxActivity<CountryAndLanguagesViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.CountryAndLanguagesView);
        }
    }
}
