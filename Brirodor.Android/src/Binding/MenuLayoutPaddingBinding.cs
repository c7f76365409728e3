/*
 * One-way MvvmCross binding from a bool to a LinearLayout's padding: true gives the layout 20
 * pixels of top padding and zero on the other sides.
 */
using System;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Brirodor.Android.Binding
{
    public class MenuLayoutPaddingBinding : MvxAndroidTargetBinding
    {
        private readonly LinearLayout _linearLayout;

        public MenuLayoutPaddingBinding(LinearLayout linearLayout) : base(linearLayout)
        {
            _linearLayout = linearLayout;
        }

        protected override void SetValueImpl(object target, object value)
        {
            // The cast unboxes the value, so it must be a non-null bool. False leaves whatever
            // padding the layout already has.
            if ((bool)value && _linearLayout != null)
            {
                _linearLayout.SetPadding(0, 20, 0, 0);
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
