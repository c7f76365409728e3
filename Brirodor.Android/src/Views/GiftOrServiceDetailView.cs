/*
 * Shows the gift or service detail popup as a portrait activity that finishes itself when a
 * BackMessage is published through the MvvmCross messenger.
 */
namespace Brirodor.Android.Views
{
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.OS;
    using Cirrious.CrossCore;
    using Cirrious.MvvmCross.Droid.Views;
    using Cirrious.MvvmCross.Plugins.Messenger;
    using Brirodor.Core.Messages;
    using Brirodor.Core.ViewModels.PopupViewModels;

    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class GiftOrServiceDetailView : MvxActivity<GiftOrServiceDetailViewModel>
    {
        /// <summary>
        /// Keeps the subscription alive, because MvvmCross messenger subscriptions are weak by
        /// default and would stop firing once the token was collected.
        /// </summary>
        private MvxSubscriptionToken _backMessageToken;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.GiftOrServiceDetailView);
            _backMessageToken = Mvx.Resolve<IMvxMessenger>().Subscribe<BackMessage>(message => Finish());
        }
    }
}
