/*
 * MvvmCross target binding that feeds a bound string to an Android WebView: each new value is
 * loaded as a URL, with JavaScript switched on first.
 */
using Android.Webkit;
using Cirrious.MvvmCross.Binding.Droid.Target;

namespace Brirodor.Android.Binding
{
    public class HtmlTextBinding : MvxAndroidTargetBinding
    {
        public HtmlTextBinding(object target) : base(target)
        {
        }

        public override System.Type TargetType
        {
            get
            {
                return typeof (string);
            }
        }

        protected override void SetValueImpl(object target, object value)
        {
            var webView = target as WebView;
            var textString = value as string;

            // A target that is not a WebView, or a value that is not a string (null included), is
            // ignored, so the last loaded page stays.
            if (webView != null && textString != null)
            {
                webView.Settings.JavaScriptEnabled = true;
                webView.LoadUrl(textString);
            }
        }
    }
}
