/*
 * Shows the portrait registration activity bound to RegistrationViewModel, which closes on
 * CloseLoginViewsMessage like the login screen but removes its own subscription first.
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
    public class RegistrationView : MvxActivity<RegistrationViewModel>
    {
        private MvxSubscriptionToken _closeToken;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.RegistrationView);
            if (_closeToken == null)
            {
                var mvxMessenger = Mvx.Resolve<IMvxMessenger>();
                _closeToken = mvxMessenger.Subscribe<CloseLoginViewsMessage>(message =>
                {
                    // Because the handler unsubscribes inside itself, this activity reacts to only
                    // the first such message; the stored token identifies which subscription to
                    // remove before Finish runs.
                    mvxMessenger.Unsubscribe<CloseLoginViewsMessage>(_closeToken);
                    Finish();
                });
            }
        }
    }
}
