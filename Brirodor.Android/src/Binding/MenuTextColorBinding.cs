/*
 * One-way MvvmCross binding from a bool to a TextView's text color: true paints the text white
 * (#FFFFFF) and false paints it #575A5F.
 */
using System;
using Android.Graphics;
using Android.Widget;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Brirodor.Android.Binding
{
    public class MenuTextColorBinding: MvxAndroidTargetBinding
    {
        private readonly TextView _textView;

        /// <summary>
        /// The view is kept in a field, and SetValueImpl uses that field instead of its target
        /// argument.
        /// </summary>
        public MenuTextColorBinding(TextView textView) : base(textView)
        {
            _textView = textView;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // Unboxing needs a non-null bool. Color.ParseColor reads each hex string as RGB.
            if ((bool) value)
            {
                _textView.SetTextColor(Color.ParseColor("#FFFFFF"));
            }
            else
            {
                _textView.SetTextColor(Color.ParseColor("#575A5F"));
            }
        }

        public override Type TargetType
        {
            get { return typeof(bool); }
        }

        public override MvxBindingMode DefaultMode
        {
            get { return MvxBindingMode.OneWay; }
        }
    }
}
