// Stand-in for SlidingMenuSharp: a menu pane beside an activity's content, either one showing.
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace SlidingMenuSharp
{
    public enum SlideStyle
    {
        Window,
        Content
    }

    public enum TouchMode
    {
        Margin,
        Fullscreen,
        None
    }

    public enum MenuMode
    {
        Left,
        Right,
        LeftRight
    }

    /// <summary>
    /// Holds the menu pane and the content it slides over; IsMenuShowing tells which one shows.
    /// </summary>
    public class SlidingMenu : RelativeLayout
    {
        private View _menu;
        private View _content;

        public SlidingMenu(Context context) : this(context, null) { }
        public SlidingMenu(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler Opened;
        public event EventHandler Closed;

        public MenuMode Mode { get; set; }
        public TouchMode TouchModeAbove { get; set; }
        public bool IsMenuShowing { get; private set; }

        public View Menu
        {
            get { return _menu; }
            set { _menu = Swap(_menu, value, 0); }
        }

        public View Content
        {
            get { return _content; }
            set { _content = Swap(_content, value, _menu == null ? 0 : 1); }
        }

        public void SetMenu(int res)
        {
            Menu = LayoutInflater.From(Context).Inflate(res, null);
        }

        public void SetMenu(View view)
        {
            Menu = view;
        }

        public void ShowMenu()
        {
            ShowMenu(true);
        }

        public void ShowMenu(bool animate)
        {
            // The animate flag is ignored here: the state changes and Opened is raised at once,
            // with no slide.
            if (!IsMenuShowing)
            {
                IsMenuShowing = true;
                Raise(Opened);
            }
        }

        public void ShowContent()
        {
            ShowContent(true);
        }

        public void ShowContent(bool animate)
        {
            if (IsMenuShowing)
            {
                IsMenuShowing = false;
                Raise(Closed);
            }
        }

        public void Toggle()
        {
            Toggle(true);
        }

        public void Toggle(bool animate)
        {
            if (IsMenuShowing)
            {
                ShowContent(animate);
            }
            else
            {
                ShowMenu(animate);
            }
        }

        /// <summary>
        /// Moves the activity's content into this menu's content and puts this menu in its place.
        /// </summary>
        public void AttachToActivity(Activity activity, SlideStyle slideStyle)
        {
            if (Parent != null)
            {
                throw new InvalidOperationException("This SlidingMenu appears to already be attached");
            }
            // slideStyle is ignored and the decor view's children always move; SlidingMenuSharp
            // attaches at the decor view for Window and at the content view for Content.
            var frame = (ViewGroup)activity.Window.DecorView;
            var content = new FrameLayout(activity);
            while (frame.ChildCount > 0)
            {
                var child = frame.GetChildAt(0);
                frame.RemoveView(child);
                content.AddView(child);
            }
            frame.AddView(this);
            Content = content;
        }

        private View Swap(View old, View view, int index)
        {
            if (old != null)
            {
                RemoveView(old);
            }
            if (view != null)
            {
                AddView(view, Math.Min(index, ChildCount));
            }
            return view;
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
