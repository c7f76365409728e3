/*
 * Declares the dialog UI that view models call: message and sliding boxes, a progress bar, and
 * confirm, rating, permission and password prompts, plus date and time pickers. Results come back
 * through the Action callbacks, not return values, so callers carry on inside those callbacks. The
 * dialog box, progress bar and password box each have a Show and a Hide method.
 */
using System;
using Cirrious.CrossCore.UI;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Core.Services
{
    public interface IDialogService
    {
        void ShowDialogBox(string caption, string message);
        void HideDialogBox();

        void ShowProgressBar(string text);
        void HideProgressBar();

        void ShowConfirmDialogBox(Action<bool> resultAction, string header, string message, string positiveButton,
            string negativeButton);
        /// <summary>
        /// If savedDate is omitted, it is the default DateTime, 1 January of year 1.
        /// </summary>
        void ShowDateDialog(Action<DateTime> selectedDate, DateTime savedDate = new DateTime());
        void ShowTimeDialog(Action<TimeSpan> selectedTime);
        void ShowTimeDialog(Action<TimeSpan> selectedTime, DateTime savedTime);
        void ShowDateTimeDialog(Action<DateTime> selectedDateTime, DateTime savedDateTime, MvxColor buttonBackgroundColor);
        void ShowSlidingBox(string header, string message);
        void ShowRatingBox(ParcelItem item, Action<bool,int> actionResult, string header, string message,
            string positiveButton, string negativeButton);

        void CloseApp();
        void ShowAllowProvisionsDialogBox(Action<bool> actionResult, AllowProvisionsViewModel viewModel);

        void ShowPasswordBox(PasswordViewModel viewModel, Action<bool> resultAction);
        void HidePasswordBox();

    }
}
