/*
 * Inflates the bound account layout and forwards country and language spinner picks to the view
 * model's commands. Each spinner position indexes CountriesList or LanguagesList directly, so the
 * bound items must keep the order of those lists.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Brirodor.Core.ViewModels.DashboardViewModels;

namespace Brirodor.Android.Views.Fragments
{
    public class AccountView : MvxFragment<AccountViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // With a null root the inflated view is returned unattached, and the fragment host
            // attaches it.
            var view = this.BindingInflate(Resource.Layout.account_view, null);

            var countrySpinner = view.FindViewById<MvxSpinner>(Resource.Id.countryListSelector);
            countrySpinner.ItemSelected += (sender, args) => ViewModel.SelectedCountryCommand.Execute(ViewModel.CountriesList[args.Position]);

            var languagesSpinner = view.FindViewById<MvxSpinner>(Resource.Id.languagesSpinner);
            languagesSpinner.ItemSelected += (sender, args) => ViewModel.SelectedLanguagesCommand.Execute(ViewModel.LanguagesList[args.Position]);

            return view;
        }
    }
}
