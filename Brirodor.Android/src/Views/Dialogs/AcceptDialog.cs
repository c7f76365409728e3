/*
 * Builds dialogs in a shared frame layout with either one button or a pair of buttons. The body is
 * either a layout inflated into a ViewStub or a ready-made view put in the stub's place.
 * CreateDialog makes the untitled frame, the button setup routes clicks to SetResult, and Show
 * fixes the width at six sevenths of the screen. SetResult either calls the caller's click
 * handlers or dismisses the dialog and reports true or false through the result action. The static
 * Create overloads pair the two body kinds with those two callback styles.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Brirodor.Android.Views.Dialogs
{
	public class AcceptDialog
	{
		private readonly Context _context;
		private readonly Action<bool> _resultAction;

		/// <summary>
		/// A value of 0 keeps the context's default dialog theme, and any other value is passed as
		/// the theme id.
		/// </summary>
		public int StyleId { get; set; }

		/// <summary>
		/// When set, this handler replaces the built-in dismissal for its button, so it must close
		/// the dialog itself; the sender is the Dialog.
		/// </summary>
		public EventHandler OkClickedHandler { get; set; }

		public EventHandler CancelClickedHandler { get; set; }

		public AcceptDialog(Context context) : this(context, null)
		{
		}

		public AcceptDialog (Context context, Action<bool> resultAction)
		{
			_context = context;
			_resultAction = resultAction;
		}

		public void ShowAcceptDialog(string header, string message, string positiveButton)
		{
			// Uses the single OK button variant and then fills the inflated Popup layout's text.
			var view = CreateAndShowSingleDialog (Resource.Layout.Popup, positiveButton);
			SetTitleAndMessage (header, message, view);
		}

		public void ShowChoiceDialog(string header, string message, string positiveButton, string negativeButton)
		{
			var view = CreateAndShowDialog (Resource.Layout.Popup, positiveButton, negativeButton);
			SetTitleAndMessage (header, message, view);
		}

		private static void SetTitleAndMessage(string header, string message, View view)
		{
			var titleTextView = view.FindViewById<TextView>(Resource.Id.dialogText1);
			var messageTextView = view.FindViewById<TextView>(Resource.Id.dialogText2);
			// A lone header is treated as the message. For example, ("Saved", null) shows "Saved"
			// as the message and hides the title and logo.
			if (string.IsNullOrEmpty (message))
			{
				message = header;
				header = null;
			}
			if (string.IsNullOrEmpty (header))
			{
				titleTextView.Visibility = ViewStates.Gone;
				view.FindViewById<ImageView>(Resource.Id.dialogLogo).Visibility = ViewStates.Gone;
			}
			else
			{
				titleTextView.Text = header;
			}
			messageTextView.Text = message;
		}

		/// <summary>
		/// Uses the standalone dialogOk button rather than the two-button row that SetDialogButtons
		/// fills.
		/// </summary>
		private View CreateAndShowSingleDialog(int layoutId, string positiveButtonText)
		{
			var dialog = CreateDialog ();

			var positiveButton = dialog.FindViewById<Button>(Resource.Id.dialogOk);
			positiveButton.Visibility = ViewStates.Visible;
			positiveButton.Text = positiveButtonText;
			positiveButton.Click += (sender, args) => SetResult (dialog, true);
			Show (dialog);

			// The body is inflated after Show, and the returned view lets the caller fill its
			// fields.
			return InflateViewStub (dialog, layoutId);
		}

		public View CreateAndShowDialog(int layoutId, string positiveButtonText, string negativeButtonText)
		{
			var dialog = CreateDialog ();
			SetDialogButtons(dialog, positiveButtonText, negativeButtonText);
			Show (dialog);
			return InflateViewStub (dialog, layoutId);
		}

		private void SetDialogButtons(Dialog dialog, string positiveButtonText, string negativeButtonText)
		{
			var linearLayout = dialog.FindViewById<LinearLayout>(Resource.Id.dialogLayout);
			linearLayout.Visibility = ViewStates.Visible;
			var positiveButton = dialog.FindViewById<Button> (Resource.Id.dialogOkButton);
			positiveButton.Text = positiveButtonText;
			positiveButton.Click += (sender, args) => SetResult (dialog, true);
			var negativeButton = dialog.FindViewById<Button> (Resource.Id.dialogCancelButton);
			negativeButton.Text = negativeButtonText;
			negativeButton.Click += (sender, args) => SetResult (dialog, false);
		}

		private void Show(Dialog dialog)
		{
			dialog.Show();
			// Width becomes six sevenths of the screen and height wraps the content.
			dialog.Window.SetLayout(GetWidth(), ViewGroup.LayoutParams.WrapContent);
		}

		/// <summary>
		/// Puts the caller's view at the stub's index so it keeps the stub's place among its
		/// siblings.
		/// </summary>
		public void CreateAndShowDialog(View view, string positiveButtonText, string negativeButtonText)
		{
			var dialog = CreateDialog ();
			var rootLayout = dialog.FindViewById<LinearLayout>(Resource.Id.parentLayout);
			var viewStubView = rootLayout.FindViewById<ViewStub>(Resource.Id.dialogInflater);
			int viewIndex = rootLayout.IndexOfChild(viewStubView);
			rootLayout.RemoveViewInLayout(viewStubView);
			rootLayout.AddView(view, viewIndex);
			SetDialogButtons (dialog, positiveButtonText, negativeButtonText);
			Show (dialog);
		}

		/// <summary>
		/// A set handler takes precedence, and the dialog stays open unless that handler closes it.
		/// Without a matching handler the dialog is dismissed and _resultAction gets the result.
		/// For example, an OK handler alone with Cancel pressed falls through to dismissal and a
		/// false result.
		/// </summary>
		private void SetResult(Dialog dialog, bool result)
		{
			if (OkClickedHandler != null && result)
			{
				OkClickedHandler (dialog, new EventArgs ());
			}
			else if (CancelClickedHandler != null && !result)
			{
				CancelClickedHandler (dialog, new EventArgs ());
			}
			else
			{
				dialog.Dismiss ();
				if (_resultAction != null)
					_resultAction (result);
			}
		}

		private Dialog CreateDialog()
		{
			var dialog = (StyleId == 0) ? new Dialog(_context) : new Dialog(_context, StyleId);
			// The no-title feature must be requested before SetContentView, because Android
			// rejects feature requests once content is added.
			dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
			dialog.SetContentView(Resource.Layout.ExtraDialog);
			// Outside taps do not close the dialog. A back-key cancel never reaches SetResult, so
			// no result is reported.
			dialog.SetCanceledOnTouchOutside(false);
			return dialog;
		}

		public static int GetWidth()
		{
			var metrics = Resources.System.DisplayMetrics;
			int width = metrics.WidthPixels;
			// Multiplication comes before the integer division. For example, a width of 1080 gives
			// 6480 / 7 = 925.
			return ((width * 6)/7);
		}

		private View InflateViewStub(Dialog dialog, int resourceId)
		{
			ViewStub viewStub = dialog.FindViewById<ViewStub>(Resource.Id.dialogInflater);
			viewStub.LayoutResource = resourceId;
			// A ViewStub can be inflated only once, which holds here because each dialog is new.
			return viewStub.Inflate ();
		}

		/// <summary>
		/// In these Create overloads an Action&lt;bool&gt; gets the result after dismissal, while
		/// the EventHandler overloads leave closing to the handlers.
		/// </summary>
		public static View Create(Context context, int layoutId, string positiveButtonText, string negativeButtonText, Action<bool> action)
		{
			AcceptDialog dialog = new AcceptDialog(context, action);
			return dialog.CreateAndShowDialog (layoutId, positiveButtonText, negativeButtonText);
		}

		public static void Create(Context context, View view, string positiveButtonText, string negativeButtonText, Action<bool> action)
		{
			AcceptDialog dialog = new AcceptDialog(context, action);
			dialog.CreateAndShowDialog (view, positiveButtonText, negativeButtonText);
		}

		public static View Create(Context context, int layoutId, string positiveText, EventHandler positiveHandler, string negativeText, EventHandler negativeHandler)
		{
			var dialog = new AcceptDialog(context) { OkClickedHandler = positiveHandler, CancelClickedHandler = negativeHandler};
			return dialog.CreateAndShowDialog(layoutId, positiveText, negativeText);
		}

		public static void Create(Context context, View view, string positiveText, EventHandler positiveHandler, string negativeText, EventHandler negativeHandler)
		{
			var dialog = new AcceptDialog(context) { OkClickedHandler = positiveHandler, CancelClickedHandler = negativeHandler};
			dialog.CreateAndShowDialog(view, positiveText, negativeText);
		}

		/// <summary>
		/// Same body and button setup as CreateAndShowDialog with a view, but the dialog is
		/// returned unshown for the caller, such as a dialog fragment, to display.
		/// </summary>
		public Dialog OnlyCreateDialog(View view, string positiveButtonText, string negativeButtonText)
		{
			var dialog = CreateDialog();
			var rootLayout = dialog.FindViewById<LinearLayout>(Resource.Id.parentLayout);
			var viewStubView = rootLayout.FindViewById<ViewStub>(Resource.Id.dialogInflater);
			int viewIndex = rootLayout.IndexOfChild(viewStubView);
			rootLayout.RemoveViewInLayout(viewStubView);
			rootLayout.AddView(view, viewIndex);
			SetDialogButtons(dialog, positiveButtonText, negativeButtonText);
			return dialog;
		}
	}
}
