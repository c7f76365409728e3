/*
 * Hosts a help page in a WebView bound to HelpViewModel; the only setup in code is turning on
 * JavaScript, and whatever the layout binds to fills the view.
 */
using Android.Webkit;

namespace Brirodor.Android.Views.Fragments
{
    using global::Android.OS;
    using global::Android.Views;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Brirodor.Core.ViewModels.DashboardViewModels;

    public class HelpView : MvxFragment<HelpViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.HelpView, null);

            var webView = view.FindViewById<WebView>(Resource.Id.wvHelp);

            var webSettings = webView.Settings;
            // Without this, any scripts in the shown help page would not run.
            webSettings.JavaScriptEnabled = true;

            return view;
        }
    }
}
