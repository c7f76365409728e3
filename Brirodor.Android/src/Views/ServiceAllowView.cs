/*
 * Shows the portrait service-allow popup, whose transfer-time row opens a date dialog and writes
 * the picked value back into the view model.
 */
namespace Brirodor.Android.Views
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using global::Android.Widget;
    using Cirrious.MvvmCross.Droid.Views;
    using Brirodor.Android.Services;
    using Brirodor.Core.ViewModels.PopupViewModels;

    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ServiceAllowView : MvxActivity<ServiceAllowViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ServiceAllowView);
            LinearLayout transferTimeButton = FindViewById<LinearLayout>(Resource.Id.transferTime);
            transferTimeButton.Click += (sender, args) =>
            {
                // The dialog starts at the current SelectedDate, and its callback assigns the
                // chosen time to that same property.
                DialogHelper.ShowDateDialog(this, time => ViewModel.SelectedDate = time, ViewModel.SelectedDate);
            };
        }
    }
}
