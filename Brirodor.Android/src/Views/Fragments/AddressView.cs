/*
 * Inflates the address layout through the binding inflater so its bindings attach to
 * AddressViewModel; the view returned by the base call is discarded.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Brirodor.Core.ViewModels.DashboardViewModels;

namespace Brirodor.Android.Views.Fragments
{
    public class AddressView : MvxFragment<AddressViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.address_view, null);

            return view;
        }
    }
}
