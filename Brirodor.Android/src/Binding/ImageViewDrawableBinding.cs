/*
 * MvvmCross target binding that sets a bound Drawable on an ImageView. TargetType tells the binder
 * to supply Drawable values, for example from a converter.
 */
using System;
using Android.Graphics.Drawables;
using Android.Widget;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Brirodor.Android.Binding
{
    public class ImageViewDrawableBinding : MvxAndroidTargetBinding
    {
        public ImageViewDrawableBinding(object target) : base(target)
        {
        }

        public override Type TargetType
        {
            get { return typeof(Drawable); }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var imageView = target as ImageView;
            var drawable = value as Drawable;

            // A null drawable or a target that is not an ImageView is ignored, so clearing the
            // bound value leaves the previous image in place.
            if (imageView != null && drawable != null)
            {
                imageView.SetImageDrawable(drawable);
            }
        }
    }
}
