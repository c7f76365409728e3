namespace Brirodor.Android.Views
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using Cirrious.MvvmCross.Droid.Views;
    using Brirodor.Core.ViewModels.PopupViewModels;

    /// <summary>
    /// The terms to accept or decline. NoHistory drops it once the next screen opens.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class AllowView : MvxActivity<AllowViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.AllowView);
        }
    }
}
