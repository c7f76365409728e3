/*
 * Shows the view models' dialogs for Android. Each public call hands its work to the MvvmCross
 * main-thread dispatcher and builds the dialog against whichever activity is on top when that work
 * runs. Only the progress dialog and the password dialog are kept in fields, so the matching Hide
 * calls can dismiss what their Show calls opened. Other dialogs close through their own buttons.
 * Answers reach the caller only through the callbacks passed in, and button labels come from the
 * shared text source by key.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.CrossCore.UI;
using Brirodor.Android.Views.Dialogs;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Android.Services
{
    /// <summary>
    /// The view models' dialogs on the activity on top: AcceptDialog boxes, the provision dialogs,
    /// a progress dialog and a toast for sliding messages. Every call may come from a worker
    /// thread, so each one runs on the main thread.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Set only by ShowProgressBar and cleared only by HideProgressBar, both inside main-thread
        /// actions, so a null value always means no progress dialog is up.
        /// </summary>
        private Dialog _progressDialog;
        /// <summary>
        /// Only the most recent password dialog is kept: each ShowPasswordBox overwrites this
        /// field, and HidePasswordBox can dismiss only the dialog it holds.
        /// </summary>
        private ProvisionsPasswordDialog _passwordDialog;

        /// <summary>
        /// Resolved again on every use inside the queued actions, so a dialog attaches to the
        /// activity on top when the action runs, not when the call was made.
        /// </summary>
        private static Activity Activity
        {
            get { return Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity; }
        }

        /// <summary>
        /// Keys such as "Confirm", "Next" and "Cancel" are looked up here, so button labels follow
        /// the shared text source rather than literals.
        /// </summary>
        private static string GetText(string key)
        {
            return SharedTextSourceSingleton.Instance.SharedTextSource.GetText(key);
        }

        /// <summary>
        /// The caller does not wait for the action, so code after a Show call must not assume the
        /// dialog exists yet.
        /// </summary>
        private static void OnMainThread(Action action)
        {
            Mvx.Resolve<IMvxMainThreadDispatcher>().RequestMainThreadAction(action);
        }

        public void ShowDialogBox(string caption, string message)
        {
            // A single button labelled with the "Confirm" text; no result is reported back to the
            // caller.
            OnMainThread(() => new AcceptDialog(Activity).ShowAcceptDialog(caption, message, GetText("Confirm")));
        }

        /// <summary>
        /// A message box closes with its own button.
        /// </summary>
        public void HideDialogBox()
        {
        }

        public void ShowProgressBar(string text)
        {
            OnMainThread(() =>
            {
                // If a progress dialog is already up, this call changes nothing, and its new text
                // is not shown.
                if (_progressDialog == null)
                {
                    // A null title leaves only the message line; the returned dialog is stored so
                    // HideProgressBar can dismiss it.
                    _progressDialog = ProgressDialog.Show(Activity, null, text);
                }
            });
        }

        public void HideProgressBar()
        {
            OnMainThread(() =>
            {
                if (_progressDialog != null)
                {
                    _progressDialog.Dismiss();
                    // Clearing the field lets the next ShowProgressBar open a fresh dialog; a Hide
                    // with nothing showing does nothing.
                    _progressDialog = null;
                }
            });
        }

        public void ShowConfirmDialogBox(Action<bool> resultAction, string header, string message, string positiveButton,
            string negativeButton)
        {
            // resultAction is handed to AcceptDialog, which reports the user's choice as a bool.
            OnMainThread(() => new AcceptDialog(Activity, resultAction).ShowChoiceDialog(header, message, positiveButton, negativeButton));
        }

        public void ShowDateDialog(Action<DateTime> selectedDate, DateTime savedDate = new DateTime())
        {
            // When no savedDate is passed it is the default DateTime, 1 January of year 1.
            OnMainThread(() => DialogHelper.ShowDateDialog(Activity, selectedDate, savedDate));
        }

        /// <summary>
        /// No screen asks for a time.
        /// </summary>
        public void ShowTimeDialog(Action<TimeSpan> selectedTime)
        {
            throw new NotSupportedException();
        }

        public void ShowTimeDialog(Action<TimeSpan> selectedTime, DateTime savedTime)
        {
            throw new NotSupportedException();
        }

        public void ShowDateTimeDialog(Action<DateTime> selectedDateTime, DateTime savedDateTime, MvxColor buttonBackgroundColor)
        {
            throw new NotSupportedException();
        }

        public void ShowSlidingBox(string header, string message)
        {
            // One long toast with header and message joined by a colon, e.g. header "Saved" and
            // message "Address updated" show "Saved: Address updated".
            OnMainThread(() => Toast.MakeText(Activity, header + ": " + message, ToastLength.Long).Show());
        }

        /// <summary>
        /// The rating typed into the box goes to the result with the user's choice; a box left
        /// empty rates 0.
        /// </summary>
        public void ShowRatingBox(ParcelItem item, Action<bool, int> actionResult, string header, string message,
            string positiveButton, string negativeButton)
        {
            OnMainThread(() =>
            {
                // Declared before the call so the button callback, which runs later, can read the
                // rating field from the inflated view.
                View view = null;
                view = AcceptDialog.Create(Activity, Resource.Layout.RatingBox, positiveButton, negativeButton, b =>
                {
                    int rating;
                    // TryParse leaves rating at 0 for any text that is not a whole number in int
                    // range, e.g. "4" gives 4, while "4.5" or "abc" give 0.
                    int.TryParse(view.FindViewById<EditText>(Resource.Id.ratingValue).Text, out rating);
                    actionResult(b, rating);
                });
                view.FindViewById<TextView>(Resource.Id.ratingHeader).Text = header;
                view.FindViewById<TextView>(Resource.Id.ratingText).Text = message;
            });
        }

        public void CloseApp()
        {
            // Ends the whole process at once, without going through any activity's lifecycle, and
            // is the only call here that does not go through the main-thread dispatcher.
            global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
        }

        public void ShowAllowProvisionsDialogBox(Action<bool> actionResult, AllowProvisionsViewModel viewModel)
        {
            OnMainThread(() =>
            {
                var dialog = new AllowProvisionsDialog(Activity)
                {
                    ViewModel = viewModel,
                    PositiveButtonText = GetText("Confirm"),
                    NegativeButtonText = GetText("Cancel")
                };
                dialog.PositiveButtonEventHandler += (sender, args) => actionResult(true);
                dialog.NegativeButtonEventHandler += (sender, args) => actionResult(false);
                // Shown through the top activity's fragment manager under the tag
                // "AllowProvisions"; no reference is kept, so nothing here can close it later.
                dialog.Show(Activity.FragmentManager, "AllowProvisions");
            });
        }

        /// <summary>
        /// The result is true once a password was given, false when the box is cancelled.
        /// </summary>
        public void ShowPasswordBox(PasswordViewModel viewModel, Action<bool> resultAction)
        {
            OnMainThread(() =>
            {
                _passwordDialog = new ProvisionsPasswordDialog(Activity)
                {
                    ViewModel = viewModel,
                    PositiveButtonText = GetText("Next"),
                    NegativeButtonText = GetText("Cancel")
                };
                _passwordDialog.PositiveButtonEventHandler += (sender, args) =>
                {
                    // When the view model flags a password error, resultAction is not called, so
                    // the caller hears nothing until a valid password or a cancel.
                    if (!viewModel.IsPasswordError)
                    {
                        resultAction(true);
                    }
                };
                _passwordDialog.NegativeButtonEventHandler += (sender, args) => resultAction(false);
                _passwordDialog.Show(Activity.FragmentManager, "Password");
            });
        }

        public void HidePasswordBox()
        {
            OnMainThread(() =>
            {
                // Null when no box was shown or it was already hidden, which makes a repeated Hide
                // harmless.
                if (_passwordDialog != null)
                {
                    _passwordDialog.Dismiss();
                    _passwordDialog = null;
                }
            });
        }
    }
}
