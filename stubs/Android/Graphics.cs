// Stand-in for Android.Graphics, Android.Text and Android.Webkit: colours, typefaces, bitmaps and drawables, styled text, and a web view that only keeps its URL.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static Color White { get { return new Color(255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0); } }
        public static Color Transparent { get { return new Color(0); } }

        public byte A { get { return (byte)(_argb >> 24); } }
        public byte R { get { return (byte)(_argb >> 16); } }
        public byte G { get { return (byte)(_argb >> 8); } }
        public byte B { get { return (byte)_argb; } }

        public int ToArgb()
        {
            return _argb;
        }

        /// <summary>
        /// "#RRGGBB", "#AARRGGBB" or a colour name such as "white".
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.StartsWith("#", StringComparison.Ordinal) && (colorString.Length == 7 || colorString.Length == 9))
            {
                var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
            }
            // Only these names are known here; Android also accepts others, such as "yellow" and
            // "cyan", which throw in this stub. A bad hex digit throws FormatException from
            // uint.Parse, where Android throws IllegalArgumentException.
            switch ((colorString ?? string.Empty).ToLowerInvariant())
            {
                case "white":
                    return White;
                case "black":
                    return Black;
                case "transparent":
                    return Transparent;
                case "gray":
                case "grey":
                    return new Color(0x88, 0x88, 0x88);
                case "red":
                    return new Color(255, 0, 0);
                case "green":
                    return new Color(0, 255, 0);
                case "blue":
                    return new Color(0, 0, 255);
                default:
                    throw new ArgumentException("Unknown color");
            }
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3
    }

    /// <summary>
    /// A font: the asset it came from and its style.
    /// </summary>
    public class Typeface : Java.Lang.Object
    {
        private readonly string _asset;

        private Typeface(string asset, TypefaceStyle style)
        {
            _asset = asset;
            Style = style;
        }

        public static Typeface Default
        {
            get { return new Typeface(null, TypefaceStyle.Normal); }
        }

        public TypefaceStyle Style { get; private set; }

        /// <summary>
        /// A missing asset throws, as Android does.
        /// </summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            using (mgr.Open(path))
            {
                return new Typeface(path, TypefaceStyle.Normal);
            }
        }

        public static Typeface Create(Typeface family, TypefaceStyle style)
        {
            return new Typeface(family == null ? null : family._asset, style);
        }
    }

    /// <summary>
    /// Nothing is drawn, so a bitmap only knows its size in bytes.
    /// </summary>
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int byteCount)
        {
            ByteCount = byteCount;
        }

        public int ByteCount { get; private set; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // The data and offset are ignored, and a bitmap is always returned, unlike Android,
            // which returns null for bytes it cannot decode. ByteCount is the input length here,
            // not the decoded pixel size.
            return new Bitmap(length);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public interface IEditable : ISpanned
    {
    }

    /// <summary>
    /// Text whose styling is not kept: only its characters.
    /// </summary>
    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        private readonly string _text;

        public SpannableStringBuilder(string text)
        {
            _text = text ?? string.Empty;
        }

        public int Length()
        {
            return _text.Length;
        }

        public char CharAt(int index)
        {
            return _text[index];
        }

        public override string ToString()
        {
            return _text;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return _text.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class Html
    {
        /// <summary>
        /// The text of the HTML: line and paragraph breaks kept, tags dropped, entities decoded.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            var text = Regex.Replace(source ?? string.Empty, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</(p|div|h\d|li)>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            return new SpannableStringBuilder(WebUtility.HtmlDecode(text).Trim());
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; private set; }
        public int Start { get; private set; }
        public int BeforeCount { get; private set; }
        public int AfterCount { get; private set; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable)
        {
            Editable = editable;
        }

        public IEditable Editable { get; private set; }
    }
}

namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }

    /// <summary>
    /// Loads nothing: it keeps the URL it was asked to show.
    /// </summary>
    public class WebView : View
    {
        public WebView(Context context) : this(context, null) { }

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Settings = new WebSettings();
        }

        public WebSettings Settings { get; private set; }

        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
        }
    }
}
