namespace Brirodor.Android.Views
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using Cirrious.MvvmCross.Droid.Views;
    using Brirodor.Core.ViewModels.PopupViewModels;

    /// <summary>
    /// A parcel number to add to the list it was opened from; its Cancel reloads that list.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddNewParcelView : MvxActivity<AddNewParcelViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.AddNewParcelView);
        }
    }
}
