/*
 * Declares an empty internal class with no members or behaviour.
 */
using Android.Graphics.Drawables;
using Cirrious.CrossCore.Converters;

namespace Brirodor.Android.Converters
{
    class SelectorSpinnerImageValueConverter
    {
    }
}
