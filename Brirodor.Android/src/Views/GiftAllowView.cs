/*
 * Shows the gift-allow popup as a portrait-locked activity, setting its layout after base creation
 * so MvvmCross can bind it to GiftAllowViewModel.
 */
namespace Brirodor.Android.Views
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using Cirrious.MvvmCross.Droid.Views;
    using Brirodor.Core.ViewModels.PopupViewModels;

    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class GiftAllowView : MvxActivity<GiftAllowViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.GiftAllowView);
        }
    }
}
