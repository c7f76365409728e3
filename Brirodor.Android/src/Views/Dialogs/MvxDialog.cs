/*
 * Binds an MvvmCross layout to a view model and shows it inside AcceptDialog's frame as a fragment
 * dialog anchored at the top. OnCreateDialog inflates the bound layout and passes it to
 * CreateAlertDialog, which reads the button texts and handlers at that moment. Those values must
 * therefore be set before the fragment creates its dialog. Two subclasses put their own positive
 * and negative handlers on the base properties and declare same-named properties of their own for
 * outside listeners.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Cirrious.CrossCore.Droid.Platform;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.FullFragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Android.Views.Dialogs
{
	public class MvxDialog<T> : MvxDialogFragment where T : MainViewModel
	{
		private readonly int _layoutId;
		protected Context Context { get; set; }

		public string NegativeButtonText { get; set; }

		public string PositiveButtonText { get; set; }

		public EventHandler PositiveButtonEventHandler { get; set; }

		public EventHandler NegativeButtonEventHandler { get; set; }

		/// <summary>
		/// Yields null when the bound view model is not of type T.
		/// </summary>
		protected T Model { get { return ViewModel as T; } }

		public MvxDialog(Context context, int layoutId)
		{
			_layoutId = layoutId;
			Context = context;
		}

		protected virtual Dialog CreateAlertDialog(View view)
		{
			var acceptDialog = new AcceptDialog(Context) {CancelClickedHandler = NegativeButtonEventHandler, OkClickedHandler = PositiveButtonEventHandler};
			var dialog = acceptDialog.OnlyCreateDialog(view, PositiveButtonText, NegativeButtonText);
			dialog.Window.SetGravity(GravityFlags.Top);
			return dialog;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			// The binding context must exist before BindingInflate, which connects the layout to
			// the view model.
			EnsureBindingContextSet(savedInstanceState);
			var view = this.BindingInflate(_layoutId, null);

			return CreateAlertDialog(view);
		}
	}

	public class AllowProvisionsDialog : MvxDialog<AllowProvisionsViewModel>
	{
		private PropertyChangedEventHandler _isBackHandler;

		/// <summary>
		/// Outside listeners use this property, which hides the base one. It is raised when the
		/// model's IsBack becomes true, not when the OK button is clicked.
		/// </summary>
		public EventHandler PositiveButtonEventHandler { get; set; }

		public EventHandler NegativeButtonEventHandler { get; set; }

		public AllowProvisionsDialog(Context context) : base(context, Resource.Layout.AllowProvisions)
		{
			// Adding to a base property that is still null simply stores the lambda. OK runs
			// AllowCommand and then closes the fragment.
			base.PositiveButtonEventHandler += (sender, args) =>
			{
				Model.AllowCommand.Execute();
				Dismiss();
			};
			base.NegativeButtonEventHandler += (sender, args) =>
			{
				// Deny runs its command and dismisses before the outside listener is told.
				Model.DeniedCommand.Execute();
				Dismiss();
				if(NegativeButtonEventHandler != null)
					NegativeButtonEventHandler(this, args);
			};
		}

		public override void OnResume()
		{
			base.OnResume();
			// The handler of an earlier resume is taken off first, so the positive handler fires
			// once per change. It stays after a dismissal, since IsBack comes from the service later.
			Model.PropertyChanged -= _isBackHandler;
			_isBackHandler = (sender, args) =>
			{
				switch (args.PropertyName)
				{
					case "IsBack":
						if(Model.IsBack && PositiveButtonEventHandler != null)
							PositiveButtonEventHandler(this, args);
						break;
				}
			};
			Model.PropertyChanged += _isBackHandler;
		}
	}

	public class ProvisionsPasswordDialog : MvxDialog<PasswordViewModel>
	{
		public EventHandler PositiveButtonEventHandler { get; set; }

		public EventHandler NegativeButtonEventHandler { get; set; }

		public ProvisionsPasswordDialog(Context context) : base(context, Resource.Layout.TypePassword)
		{
			base.PositiveButtonEventHandler += (sender, args) =>
			{
				// The save runs first, and the dialog stays open for another try when the model
				// reports a password error. The outside listener is called in both cases.
				Model.SaveCommand.Execute();
				if (!Model.IsPasswordError)
				{
					Dismiss();
				}
				if (PositiveButtonEventHandler != null)
				{
					PositiveButtonEventHandler(this, args);
				}
			};
			base.NegativeButtonEventHandler += (sender, args) =>
			{
				// This handler calls no Dismiss, unlike the positive one.
				Model.CloseCommand.Execute();
				if(NegativeButtonEventHandler != null)
					NegativeButtonEventHandler(this, args);
			};
		}

		protected override Dialog CreateAlertDialog(View view)
		{
			var dialog = base.CreateAlertDialog(view);
			// Asks for the soft keyboard to be shown when the dialog opens, so the password can be
			// typed at once.
			dialog.Window.SetSoftInputMode(SoftInput.StateVisible);
			return dialog;
		}
	}
}
