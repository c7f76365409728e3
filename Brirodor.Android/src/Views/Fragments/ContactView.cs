/*
 * Inflates the contact layout with the binding inflater so it binds to ContactViewModel,
 * discarding the view returned by the base call.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Brirodor.Core.ViewModels.DashboardViewModels;

namespace Brirodor.Android.Views.Fragments
{
    public class ContactView : MvxFragment<ContactViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.contact_view, null);

            return view;
        }
    }
}
