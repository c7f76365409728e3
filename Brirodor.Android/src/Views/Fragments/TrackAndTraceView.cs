/*
 * Hosts the track-and-trace screen as a fragment and inflates its layout through MvvmCross
 * binding, so its widgets bind to TrackAndTraceViewModel.
 */
namespace Brirodor.Android.Views.Fragments
{
    using global::Android.OS;
    using global::Android.Views;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Brirodor.Core.ViewModels.DashboardViewModels;

    public class TrackAndTraceView : MvxFragment<TrackAndTraceViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // With a null parent the view is not attached here; the fragment host attaches it.
            View view = this.BindingInflate(Resource.Layout.TrackAndTraceView, null);
            return view;
        }
    }
}
