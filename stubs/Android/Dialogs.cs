// Stand-in for Android.App's dialogs: a window shown over the activity, alert, progress and date picker dialogs built from framework-id views.
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }
}

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        private bool _created;
        private bool _cancelable = true;

        public Dialog(Context context)
            : this(context, 0)
        {
        }

        /// <summary>
        /// themeResId is ignored in this stub, while Android builds the dialog's window with that
        /// theme.
        /// </summary>
        public Dialog(Context context, int themeResId)
        {
            Context = context;
            Window = new Window(context);
        }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public Context Context { get; private set; }
        public Window Window { get; private set; }
        public bool IsShowing { get; private set; }

        public bool RequestWindowFeature(int featureId)
        {
            // Always true here and changes nothing; Android applies the feature and throws if
            // content has already been added.
            return true;
        }

        public void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.From(Context).Inflate(layoutResID, Window.Content, true);
        }

        public void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            Window.Content.AddView(view);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }

        /// <summary>
        /// Whether the back key cancels the dialog.
        /// </summary>
        public void SetCancelable(bool flag)
        {
            _cancelable = flag;
        }

        /// <summary>
        /// The device has no touches outside a dialog, so this changes nothing.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void Show()
        {
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            if (!IsShowing)
            {
                IsShowing = true;
                StandInSystem.DialogShown(this);
            }
        }

        /// <summary>
        /// Safe from any thread: the dialog goes on the main thread.
        /// </summary>
        public virtual void Dismiss()
        {
            Looper.RunOnMain(() =>
            {
                if (!IsShowing)
                {
                    return;
                }
                IsShowing = false;
                StandInSystem.DialogDismissed(this);
                var handler = DismissEvent;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            });
        }

        public void Cancel()
        {
            // CancelEvent fires at once and on every call in this stub. Android posts its cancel
            // message and sends it only once each time the dialog is shown.
            var handler = CancelEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            Dismiss();
        }

        public virtual void OnBackPressed()
        {
            if (_cancelable)
            {
                Cancel();
            }
        }
    }

    /// <summary>
    /// Title (android:id/title), message (android:id/message), a custom view (android:id/custom)
    /// and buttons android:id/button1 (positive), button2 (negative) and button3 (neutral); a
    /// button runs its handler, then dismisses the dialog.
    /// </summary>
    public class AlertDialog : Dialog
    {
        private readonly TextView _title;
        private readonly TextView _message;
        private readonly FrameLayout _custom;
        private readonly LinearLayout _buttons;

        protected AlertDialog(Context context)
            : base(context)
        {
            var panel = new LinearLayout(context) { Orientation = Orientation.Vertical };
            panel.AddView(_title = new TextView(context) { Id = Android.Resource.Id.Title, Visibility = ViewStates.Gone });
            panel.AddView(_message = new TextView(context) { Id = Android.Resource.Id.Message, Visibility = ViewStates.Gone });
            panel.AddView(_custom = new FrameLayout(context) { Id = Android.Resource.Id.Custom });
            panel.AddView(_buttons = new LinearLayout(context));
            foreach (var id in new[] { Android.Resource.Id.Button1, Android.Resource.Id.Button2, Android.Resource.Id.Button3 })
            {
                _buttons.AddView(new Button(context) { Id = id, Visibility = ViewStates.Gone });
            }
            SetContentView(panel);
        }

        public void SetTitle(string title)
        {
            _title.Text = title;
            _title.Visibility = string.IsNullOrEmpty(title) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetMessage(string message)
        {
            _message.Text = message;
            _message.Visibility = string.IsNullOrEmpty(message) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetView(View view)
        {
            _custom.RemoveAllViews();
            _custom.AddView(view);
        }

        public Button GetButton(int whichButton)
        {
            return (Button)_buttons.GetChildAt(-1 - whichButton);
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = GetButton(whichButton);
            button.Text = text;
            button.Visibility = ViewStates.Visible;
            // Each call adds another Click handler to the same button, so calling SetButton twice
            // runs both handlers; Android keeps only the latest listener per button.
            button.Click += (sender, args) =>
            {
                if (handler != null)
                {
                    handler(this, new DialogClickEventArgs(whichButton));
                }
                Dismiss();
            };
        }
    }

    /// <summary>
    /// An alert dialog whose custom view is a spinning progress bar.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
            SetView(new ProgressBar(context) { Indeterminate = true });
        }

        public static ProgressDialog Show(Context context, string title, string message)
        {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.Show();
            return dialog;
        }
    }

    /// <summary>
    /// An alert dialog whose custom view is a date picker; its positive button reports the date.
    /// </summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            DatePicker = new DatePicker(context) { Id = Android.Resource.Id.DatePicker };
            DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
            SetView(DatePicker);
            // The button labels are fixed English text here; Android takes them from its own
            // localized strings.
            SetButton((int)DialogButtonType.Positive, "OK", (sender, args) =>
            {
                if (callBack != null)
                {
                    callBack(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
                }
            });
            SetButton((int)DialogButtonType.Negative, "Cancel", null);
        }

        public DatePicker DatePicker { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DatePicker.UpdateDate(year, month, dayOfMonth);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {
                View = view;
                Year = year;
                MonthOfYear = monthOfYear;
                DayOfMonth = dayOfMonth;
            }

            public DatePicker View { get; private set; }
            public int Year { get; private set; }
            public int MonthOfYear { get; private set; }
            public int DayOfMonth { get; private set; }

            public DateTime Date
            {
                get { return new DateTime(Year, MonthOfYear + 1, DayOfMonth); }
            }
        }
    }
}
