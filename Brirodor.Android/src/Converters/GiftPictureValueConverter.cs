/*
 * Turns a gift image name into a Drawable. It finds the first saved image item with that name in
 * Settings.SaveImageItems, decodes the item's base64 file text into bytes, then decodes the bytes
 * into a Bitmap.
 */
using Cirrious.CrossCore.Converters;
using System.Linq;
using Android.Graphics;
using Brirodor.Core;
using System.Globalization;
using Android.Graphics.Drawables;
using Android.Content.Res;
using System;
using Brirodor.Core.Services;
using Android.App;

namespace Brirodor.Android.Converters
{
	public class GiftPictureValueConverter : MvxValueConverter<string, Drawable>
	{
		protected override Drawable Convert (string value, Type targetType, object parameter, CultureInfo culture)
		{
			return ConvertToDrawable (value);
		}

		/// <summary>
		/// Because this method is static, it also works outside a binding.
		/// </summary>
		public static  Drawable ConvertToDrawable(string key){

			var _item = Settings.SaveImageItems.FirstOrDefault (x => x.name == key);

			if (_item != null) {
				// Text that is not valid base64 makes FromBase64String throw FormatException.
				var _bytes = System.Convert.FromBase64String(_item.file);

				Bitmap _returnBitmap = BitmapFactory.DecodeByteArray (_bytes, 0, _bytes.Length);

				return new BitmapDrawable(_returnBitmap);
			}

			// A name that matches no saved item gives null.
			return null;
		}
	}
}
