/*
 * Shows the portrait login activity bound to LoginViewModel, which finishes itself whenever a
 * CloseLoginViewsMessage is published.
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
    public class LoginView : MvxActivity<LoginViewModel>
    {
        private MvxSubscriptionToken _closeToken;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.LoginView);
            // Subscribes only once per instance, so a repeated OnCreate does not add a second
            // handler; the stored token keeps the weak subscription from being collected.
            if (_closeToken == null)
            {
                IMvxMessenger mvxMessenger = Mvx.Resolve<IMvxMessenger>();
                _closeToken = mvxMessenger.Subscribe<CloseLoginViewsMessage>(message => Finish());
            }
        }
    }
}
