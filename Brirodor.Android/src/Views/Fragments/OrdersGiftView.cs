/*
 * Shows gift orders: the OrdersGiftView layout is inflated with bindings to OrdersGiftViewModel,
 * and the code does no other setup.
 */
namespace Brirodor.Android.Views.Fragments
{
    using global::Android.OS;
    using global::Android.Views;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Brirodor.Core.ViewModels.DashboardViewModels;

    public class OrdersGiftView : MvxFragment<OrdersGiftViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = this.BindingInflate(Resource.Layout.OrdersGiftView, null);

            return view;
        }
    }
}
