/*
 * Shows the provisions screen: the ProvisionsView layout is inflated with bindings to
 * ProvisionsViewModel, and the code does no other setup.
 */
namespace Brirodor.Android.Views.Fragments
{
    using global::Android.OS;
    using global::Android.Views;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Brirodor.Core.ViewModels.DashboardViewModels;

    public class ProvisionsView : MvxFragment<ProvisionsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.ProvisionsView, null);

            return view;
        }
    }
}
