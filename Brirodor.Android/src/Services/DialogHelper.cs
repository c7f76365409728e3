using System;
using Android.App;
using Android.Content;

namespace Brirodor.Android.Services
{
    /// <summary>
    /// Dialogs a view opens by itself, without the dialog service.
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// Shows a date picker at the given date (today when none is given) and reports the date
        /// chosen with OK; Cancel reports nothing.
        /// </summary>
        public static void ShowDateDialog(Context context, Action<DateTime> onSelected, DateTime initialDate)
        {
            var date = initialDate == default(DateTime) ? DateTime.Today : initialDate;
            // Android counts months from 0.
            var dialog = new DatePickerDialog(context, (sender, args) => onSelected(args.Date), date.Year, date.Month - 1, date.Day);
            dialog.Show();
        }
    }
}
