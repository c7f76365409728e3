/*
 * Subclasses the platform radio button so that a font asset named in the layout is applied when
 * the view is built, and so that enabling or disabling it switches its text between white and a
 * fixed grey. Each constructor that receives a context runs Init, which reads the font attribute
 * and hands it to SetCustomFont. SetCustomFont loads the typeface from the app's assets and keeps
 * the current bold or italic style.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Brirodor.Android.Views.CustomViews
{
	public class ExtraRadioButton : RadioButton
	{
		private const string Tag = "ExtraRadioButton";

		/// <summary>
		/// Text colour used while the button is disabled; white is used when it is enabled.
		/// </summary>
		private static readonly Color DisabledColor = new Color(187, 187, 187);

		/// <summary>
		/// Used when the runtime wraps an existing Java object, so Init does not run and no font is
		/// applied.
		/// </summary>
		protected ExtraRadioButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public ExtraRadioButton (Context context) : base (context)
		{
			Init(context, null);
		}

		public ExtraRadioButton (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			Init(context, attrs);
		}

		public ExtraRadioButton (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			Init(context, attrs);
		}

		private void Init(Context context, IAttributeSet attrs)
		{
			// With null attrs only theme defaults are read, so the font string is normally empty
			// and nothing is loaded.
			var attributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomFonts);
			var customFont = attributes.GetString(Resource.Styleable.CustomFonts_customTypeface);
			if (!string.IsNullOrEmpty(customFont))
			{
				SetCustomFont (customFont);
			}
			// The typed array must be recycled once it has been read, after the font has been
			// applied.
			attributes.Recycle ();
		}

		private void SetCustomFont(string asset)
		{
			Typeface tf = null;
			try
			{
				tf = Typeface.CreateFromAsset (Context.Assets, asset);
			}
			catch (Exception e)
			{
				// A missing or unreadable asset is only logged, and the button keeps its existing
				// typeface.
				global::Android.Util.Log.Error (Tag, string.Format ("Could not get Typeface: {0} Error: {1}", asset, e));
				return;
			}

			if (tf != null)
			{
				// Keeps the current bold or italic style when swapping the typeface; normal when no
				// typeface is set yet.
				TypefaceStyle style = TypefaceStyle.Normal;
				if (Typeface != null)
				{
					style = Typeface.Style;
				}

				SetTypeface (tf, style);
			}
		}

		public override bool Enabled {
			get {
				return base.Enabled;
			}
			set {
				base.Enabled = value;
				// The colour is set on every assignment, even when the value does not change.
				SetTextColor(value ? Color.White : DisabledColor);
			}
		}
	}
}
