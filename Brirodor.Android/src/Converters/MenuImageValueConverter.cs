/*
 * Picks a menu row's background from the app's drawables: rows with MenuTitle get buttonContainer,
 * and all other rows get item_selected_background.
 */
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;
using System;
using System.Globalization;

namespace Brirodor.Android.Converters
{
    public class MenuImageValueConverter : MvxValueConverter<Brirodor.Core.Models.MenuItem, Drawable>
    {
        protected override Drawable Convert(Brirodor.Core.Models.MenuItem value, Type targetType, object parameter, CultureInfo culture)
        {
            var _result = value.MenuTitle ? Resource.Drawable.buttonContainer : Resource.Drawable.item_selected_background;
            // The drawable is loaded through the application context, so no activity is needed.
            return global::Android.App.Application.Context.Resources.GetDrawable(_result);
        }
    }
}
