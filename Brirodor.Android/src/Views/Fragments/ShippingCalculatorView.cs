/*
 * Inflates the shipping calculator layout through MvvmCross binding and sends each country spinner
 * selection to the view model as a command.
 */
namespace Brirodor.Android.Views.Fragments
{
    using global::Android.OS;
    using global::Android.Views;
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;
    using Cirrious.MvvmCross.Binding.Droid.Views;
    using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
    using Brirodor.Core.ViewModels.DashboardViewModels;

    public class ShippingCalculatorView : MvxFragment<ShippingCalculatorViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view the base call returns is discarded; only the bound inflation below is
            // returned.
            base.OnCreateView(inflater, container, savedInstanceState);
            View view = this.BindingInflate(Resource.Layout.ShippingCalculatorView, null);
            MvxSpinner poCountrySpinner = view.FindViewById<MvxSpinner>(Resource.Id.poCountry);
            // The spinner position indexes CountriesFromList directly, so the spinner's items must
            // stay in the same order as that list.
            poCountrySpinner.ItemSelected += (sender, args) =>
                ViewModel.SelectedFromCountryCommand.Execute(this.ViewModel.CountriesFromList[args.Position]);

            MvxSpinner deCountrySpinner = view.FindViewById<MvxSpinner>(Resource.Id.deCountry);
            // The destination spinner works the same way, indexing CountriesToList with the chosen
            // position.
            deCountrySpinner.ItemSelected += (sender, args) =>
                ViewModel.SelectedToCountryCommand.Execute(this.ViewModel.CountriesToList[args.Position]);

            return view;
        }
    }
}
