/*
 * A TextView that applies a font asset named by the customTypeface attribute in the layout,
 * keeping the current bold or italic style. A failed load is logged and the default typeface
 * stays.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Brirodor.Android.Views.CustomViews
{
	public class ExtraTextView : TextView
	{
		private const string Tag = "TextView";

		protected ExtraTextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public ExtraTextView (Context context) : this (context, null)
		{
		}

		/// <summary>
		/// Passes the platform's default TextView style, so theme styling still applies when only
		/// attrs are given.
		/// </summary>
		public ExtraTextView (Context context, IAttributeSet attrs) : this (context, attrs, global::Android.Resource.Attribute.TextViewStyle)
		{
		}

		/// <summary>
		/// All public constructors end up here, so the font attribute is read however the view is
		/// created.
		/// </summary>
		public ExtraTextView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			var attributes = context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomFonts);
			var customFont = attributes.GetString(Resource.Styleable.CustomFonts_customTypeface);
			if (!string.IsNullOrEmpty(customFont))
			{
				SetCustomFont (customFont);
			}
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
				global::Android.Util.Log.Error(Tag, string.Format("Could not get Typeface: {0} Error: {1}", asset, e));
				return;
			}

			if (tf != null) {
				TypefaceStyle style = TypefaceStyle.Normal;
				if (Typeface != null) {
					style = Typeface.Style;
				}

				SetTypeface (tf, style);
			}
		}
	}
}
