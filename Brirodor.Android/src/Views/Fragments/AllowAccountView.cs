/*
 * Inflates the bound account-permission layout and turns on JavaScript in its WebView before
 * returning the view.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Brirodor.Core.ViewModels.DashboardViewModels;

namespace Brirodor.Android.Views.Fragments
{
    public class AllowAccountView : MvxFragment<AllowAccountViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.allow_account_view, null);

            // FindViewById returns null if the layout lacks this id, and the settings access on
            // the next line would then throw.
            var webView = view.FindViewById<global::Android.Webkit.WebView>(Resource.Id.allowAccountWebView);
            var websettings = webView.Settings;
            websettings.JavaScriptEnabled = true;

            return view;
        }
    }
}
