/*
 * Builds the balance screen by binding-inflating its layout against CurrentBalanceViewModel; the
 * base call's view is discarded and the bound view is returned.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Brirodor.Core.ViewModels.DashboardViewModels;

namespace Brirodor.Android.Views.Fragments
{
    public class CurrentBalanceView : MvxFragment<CurrentBalanceViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.currentbalance_view, null);

            return view;
        }
    }
}
