using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Android.Views.Fragments;
using Brirodor.Core.ViewModels;
using Brirodor.Core.ViewModels.Bases;
using SlidingMenuSharp;

namespace Brirodor.Android.Views.Bases
{
    /// <summary>
    /// Frame of the dashboard: a menu button, a sliding menu bound to the dashboard's menu view
    /// model, and a content frame that shows one page fragment at a time.
    /// </summary>
    public abstract class DashboardBaseActivity : MvxFragmentActivity
    {
        /// <summary>
        /// Keeps the menu pane's bindings alive as long as the activity.
        /// </summary>
        private MvxAndroidBindingContext _menuBindingContext;

        protected ImageView MenuImageView { get; private set; }

        protected SlidingMenu SlidingMenu { get; private set; }

        protected DashboardViewModel Model { get { return DataContext as DashboardViewModel; } }

        /// <summary>
        /// Once the Dashboard layout is set, the menu button and the attached sliding menu are
        /// ready.
        /// </summary>
        public override void SetContentView(int layoutResID)
        {
            base.SetContentView(layoutResID);
            MenuImageView = FindViewById<ImageView>(Resource.Id.menuImageView);

            SlidingMenu = new SlidingMenu(this) { Mode = MenuMode.Left, TouchModeAbove = TouchMode.Fullscreen };
            SlidingMenu.AttachToActivity(this, SlideStyle.Content);
            _menuBindingContext = new MvxAndroidBindingContext(this, new MvxSimpleLayoutInflater(LayoutInflater), Model.Menu);
            SlidingMenu.Menu = _menuBindingContext.BindingInflate(Resource.Layout.Menu, null);
        }

        /// <summary>
        /// Shows an Mvx page fragment with its view model in the content frame, in place of the
        /// page shown before. Safe to call from a worker thread.
        /// </summary>
        protected void SetActiveFragment(MvxFragment fragment, IMvxViewModel viewModel)
        {
            RunOnUiThread(() =>
            {
                fragment.ViewModel = viewModel;
                var supportFragment = SupportFragmentManager.FindFragmentById(Resource.Id.contentFrame);
                if (supportFragment != null)
                {
                    SupportFragmentManager.BeginTransaction().Remove(supportFragment).Commit();
                    SupportFragmentManager.ExecutePendingTransactions();
                }
                FragmentManager.BeginTransaction().Replace(Resource.Id.contentFrame, fragment).Commit();
                FragmentManager.ExecutePendingTransactions();
            });
        }

        /// <summary>
        /// Shows a plain support page fragment that is not an Mvx fragment, such as the map, with its
        /// view model as data context, in place of the page shown before. Safe to call from a
        /// worker thread.
        /// </summary>
        protected void SetNativeFragment<TFragment>(TFragment fragment, MainViewModel viewModel)
            where TFragment : global::Android.Support.V4.App.Fragment, IMvxProperties
        {
            RunOnUiThread(() =>
            {
                fragment.DataContext = viewModel;
                var mvxFragment = FragmentManager.FindFragmentById(Resource.Id.contentFrame);
                if (mvxFragment != null)
                {
                    FragmentManager.BeginTransaction().Remove(mvxFragment).Commit();
                    FragmentManager.ExecutePendingTransactions();
                }
                SupportFragmentManager.BeginTransaction().Replace(Resource.Id.contentFrame, fragment).Commit();
                SupportFragmentManager.ExecutePendingTransactions();
            });
        }
    }
}
