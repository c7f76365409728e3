/*
 * Hosts the sliding menu and swaps the main fragment when a menu item is picked. OnCreate wires
 * the menu button and subscribes to messenger messages for menu selection and closing.
 * OnPostCreate then resolves the input manager and dialog service and shows index 0. ShowFragment
 * does the swap on a background task behind a progress bar. Back asks for confirmation and ends
 * the process.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Android.Views.Bases;
using Brirodor.Android.Views.Fragments;
using Brirodor.Core.Messages;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;
using Java.Interop;
using SlidingMenuSharp;

namespace Brirodor.Android.Views
{
	[Activity(Label = "View for FirstViewModel", ScreenOrientation = ScreenOrientation.Portrait)]
	public class DashboardView : DashboardBaseActivity
	{
		/// <summary>
		/// Starts at -1 so the first ShowFragment(0) call always passes the repeat check.
		/// </summary>
		private int _lastSelectedMenuIndex = -1;
		/// <summary>
		/// The subscription tokens are kept in fields because messenger subscriptions stay alive
		/// only while their token is held.
		/// </summary>
		private MvxSubscriptionToken _token;
		private MvxSubscriptionToken _closeToken;
		private global::Brirodor.Core.Services.IDialogService _dialogService;
		private global::Android.Views.InputMethods.InputMethodManager _manager;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView (Resource.Layout.Dashboard);
			MenuImageView.Visibility = ViewStates.Visible;

			MenuImageView.Click += (sender, args) => SlidingMenu.ShowMenu ();

			var messenger = Mvx.Resolve<IMvxMessenger> ();

			// The null checks prevent a second subscription if OnCreate runs again on the same
			// instance.
			if (_token == null)
			{
				_token = messenger.Subscribe<MenuItemSelectedMessage> (message =>
					{
						ShowFragment(message.MenuIndex);
					});
			}

			if (_closeToken == null)
			{
				_closeToken = messenger.Subscribe<AndroidCloseViewMessage> (message =>
				{
					// Unsubscribes before finishing, so a later close message cannot reach this
					// activity again.
					messenger.Unsubscribe<AndroidCloseViewMessage>(_closeToken);
					Finish();
				});
			}

			// Hides the keyboard when the menu opens. _manager is assigned only in OnPostCreate,
			// which runs after OnCreate, so it is set by the time a user opens the menu.
			SlidingMenu.Opened += (sender, args) =>
			{
				if (CurrentFocus != null)
				{
					_manager.HideSoftInputFromWindow(CurrentFocus.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
				}
			};
		}

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);
			_manager = GetSystemService(InputMethodService).JavaCast<global::Android.Views.InputMethods.InputMethodManager>();
			_dialogService = Mvx.Resolve<global::Brirodor.Core.Services.IDialogService>();
			// Shows the first menu entry once the dialog service is resolved, because ShowFragment
			// uses it for the progress bar.
			ShowFragment(0);
		}

		private void ShowFragment(int menuIndex)
		{
			// Closes an open menu even when the same index is picked again.
			if (SlidingMenu.IsMenuShowing)
			{
				SlidingMenu.Toggle (true);
			}
			// Picking the current entry again only closes the menu and does not reload the
			// fragment.
			if (_lastSelectedMenuIndex != menuIndex)
			{
				_lastSelectedMenuIndex = menuIndex;
				_dialogService.ShowProgressBar (Model.SharedTextSource.GetText ("Loading"));
				// Runs on a thread-pool task through Task.Run. It waits 200 ms, forces a
				// collection, swaps the fragment and then hides the progress bar.
				Action action = () =>
				{
					System.Threading.Tasks.Task.Delay(200).Wait();
					GC.Collect();
					// Indices 7 and 12 let the menu be dragged open only from the margin, and
					// every other index allows a drag from anywhere on the screen.
					SlidingMenu.TouchModeAbove = (menuIndex == 7 || menuIndex == 12) ? TouchMode.Margin : TouchMode.Fullscreen;
					switch (menuIndex)
					{
						case 0:
							SetActiveFragment(new NewsView(), Model.News);
							break;
						case 2:
							SetActiveFragment(new AccountView(), Model.Account);
							break;
						case 3:
							SetActiveFragment(new CurrentBalanceView(), Model.CurrentBalance);
							break;
						case 4:
							SetActiveFragment(new AddressView(), Model.Address);
							break;
						case 5:
							SetActiveFragment(new AllowAccountView(), Model.AllowAccount);
							break;
						case 7:
							SetActiveFragment(new GiftsView(), Model.Gifts);
							break;
						case 8:
							SetActiveFragment(new OrdersGiftView(), Model.OrdersGift);
							break;
						case 10:
							SetActiveFragment(new FromParcelView(), Model.FromParcel);
							break;
						case 11:
							SetActiveFragment(new ToParcelView(), Model.ToParcel);
							break;
						case 12:
							// Index 12 alone goes through SetNativeFragment, and every other shown
							// index goes through SetActiveFragment.
							SetNativeFragment(new MapSearchView(), Model.MapSearch);
							break;
						case 13:
							SetActiveFragment(new ShippingCalculatorView(), Model.ShippingCalculator);
							break;
						case 14:
							SetActiveFragment(new ProvisionsView(), Model.Provisions);
							break;
						case 15:
							SetActiveFragment(new TrackAndTraceView(), Model.TrackAndTrace);
							break;
						case 16:
							SetActiveFragment(new ContactView(), Model.Contact);
							break;
						case 17:
							SetActiveFragment(new HelpView(), Model.Help);
							break;
						// Index 18 and any index without a case (such as 1, 6 or 9) change no
						// fragment, but the progress bar is still hidden.
						case 18:
							break;
					}
					_dialogService.HideProgressBar();
				};
				System.Threading.Tasks.Task.Run(action);
			}
		}

		/// <summary>
		/// A confirmed exit ends the whole process, and cancelling leaves the activity open.
		/// </summary>
		public override void OnBackPressed()
		{
			var languageBinder = Brirodor.Core.Utils.SharedTextSourceSingleton.Instance.SharedTextSource;
			_dialogService.ShowConfirmDialogBox(b =>
			{
				if (b)
				{
					global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
				}
			}, languageBinder.GetText("ExitHeader"), languageBinder.GetText("ExitTextDashboard"), languageBinder.GetText("Confirm"), languageBinder.GetText("Cancel"));
		}
	}
}
