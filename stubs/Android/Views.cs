// Stand-in for Android.Views: views as plain objects that keep their properties and raise their events, view groups, view stubs, windows and the input method manager.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80
    }

    [Flags]
    public enum SoftInput
    {
        StateUnspecified = 0,
        StateHidden = 2,
        StateVisible = 4,
        AdjustResize = 16,
        AdjustPan = 32
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public class InflateException : Exception
    {
        public InflateException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;
        private static readonly IBinder Token = new Binder();
        private bool _enabled = true;

        public View(Context context)
            : this(context, null)
        {
        }

        public View(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// Reads the attributes every view has: id, visibility, enabled and content description.
        /// </summary>
        public View(Context context, IAttributeSet attrs, int defStyleAttr)
        {
            Context = context;
            Id = NoId;
            if (attrs != null)
            {
                Id = attrs.GetAttributeResourceValue(LayoutInflater.AndroidNs, "id", NoId);
                var visibility = attrs.GetAttributeValue(LayoutInflater.AndroidNs, "visibility");
                Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                _enabled = attrs.GetAttributeValue(LayoutInflater.AndroidNs, "enabled") != "false";
                // Padding and background attributes are not read here, although Android's View
                // applies them.
                ContentDescription = AttributeText(attrs, "contentDescription");
            }
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Id = NoId;
        }

        public event EventHandler Click;

        public Context Context { get; private set; }
        public int Id { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Selected { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public string ContentDescription { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public bool IsFocused { get; private set; }

        public virtual bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public IBinder WindowToken
        {
            // The same token for every view, attached or not; Android gives null for a view not
            // attached to a window, so HideSoftInputFromWindow returns true for any view here.
            get { return Token; }
        }

        public View RootView
        {
            get
            {
                var view = this;
                while (view.Parent is View)
                {
                    view = (View)view.Parent;
                }
                return view;
            }
        }

        public virtual bool PerformClick()
        {
            var handler = Click;
            if (handler == null)
            {
                return false;
            }
            handler(this, EventArgs.Empty);
            return true;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Takes the focus from whichever view in the same tree had it.
        /// </summary>
        public bool RequestFocus()
        {
            var focused = RootView.FindFocus();
            if (focused != null)
            {
                focused.IsFocused = false;
            }
            // Focus is always taken and true returned here; Android refuses, returning false, for
            // a view that is not focusable.
            IsFocused = true;
            return true;
        }

        public virtual View FindFocus()
        {
            return IsFocused ? this : null;
        }

        public View FindViewById(int id)
        {
            return id == NoId ? null : FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        /// <summary>
        /// An android: attribute's text, with "@string/name" looked up in the app's strings.
        /// </summary>
        internal string AttributeText(IAttributeSet attrs, string name)
        {
            var value = attrs.GetAttributeValue(LayoutInflater.AndroidNs, name);
            return value != null && value.StartsWith("@string/", StringComparison.Ordinal)
                ? Context.Resources.GetString(attrs.GetAttributeResourceValue(LayoutInflater.AndroidNs, name, 0))
                : value;
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public int IndexOfChild(View child)
        {
            return _children.IndexOf(child);
        }

        public void AddView(View child)
        {
            AddView(child, -1);
        }

        public void AddView(View child, LayoutParams layoutParams)
        {
            child.LayoutParameters = layoutParams;
            AddView(child, -1);
        }

        /// <summary>
        /// A negative index adds at the end; a view can be in one group only.
        /// </summary>
        public void AddView(View child, int index)
        {
            if (child.Parent != null)
            {
                // Android raises Java.Lang.IllegalStateException here, not
                // InvalidOperationException.
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            _children.Insert(index < 0 ? _children.Count : index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveViewInLayout(View view)
        {
            RemoveView(view);
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children.ToArray())
            {
                RemoveView(child);
            }
        }

        public override View FindFocus()
        {
            return base.FindFocus() ?? FirstChild(child => child.FindFocus());
        }

        internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id) ?? FirstChild(child => child.FindViewTraversal(id));
        }

        private View FirstChild(Func<View, View> find)
        {
            foreach (var child in _children)
            {
                var found = find(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    /// <summary>
    /// An invisible placeholder that replaces itself with its layout when inflated.
    /// </summary>
    public sealed class ViewStub : View
    {
        public ViewStub(Context context)
            : this(context, null)
        {
        }

        public ViewStub(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Visibility = ViewStates.Gone;
            InflatedId = NoId;
            if (attrs != null)
            {
                LayoutResource = attrs.GetAttributeResourceValue(LayoutInflater.AndroidNs, "layout", 0);
                InflatedId = attrs.GetAttributeResourceValue(LayoutInflater.AndroidNs, "inflatedId", NoId);
            }
        }

        public int LayoutResource { get; set; }
        public int InflatedId { get; set; }

        public View Inflate()
        {
            var parent = Parent as ViewGroup;
            if (parent == null)
            {
                throw new InvalidOperationException("ViewStub must have a non-null ViewGroup viewParent");
            }
            var view = LayoutInflater.From(Context).Inflate(LayoutResource, parent, false);
            if (InflatedId != NoId)
            {
                view.Id = InflatedId;
            }
            var index = parent.IndexOfChild(this);
            parent.RemoveViewInLayout(this);
            // The stub's own layout parameters are not passed on; Android's ViewStub gives them to
            // the inflated view when it has them.
            parent.AddView(view, index);
            return view;
        }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }

        public GravityFlags Gravity { get; set; }
        public SoftInput SoftInputMode { get; set; }
    }

    /// <summary>
    /// An activity's or dialog's window: its decor view is the content frame (android:id/content).
    /// </summary>
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            Content = new FrameLayout(context) { Id = Android.Resource.Id.Content };
            Attributes = new WindowManagerLayoutParams();
        }

        public View DecorView
        {
            // The content frame itself here; Android's decor view is the window's top view, with
            // the android:id/content frame inside it.
            get { return Content; }
        }

        public WindowManagerLayoutParams Attributes { get; private set; }

        internal FrameLayout Content { get; private set; }

        public void SetGravity(GravityFlags gravity)
        {
            Attributes.Gravity = gravity;
        }

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetSoftInputMode(SoftInput mode)
        {
            Attributes.SoftInputMode = mode;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2
    }

    /// <summary>
    /// The device has no soft keyboard, so hiding it always succeeds for an attached view.
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal InputMethodManager()
        {
        }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            return windowToken != null;
        }
    }
}
