// Stand-in for Android.Widget: layouts, text and button views, lists and spinners with their adapters, pickers and toasts.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Database
{
    /// <summary>
    /// Imitates the Android widget classes with plain in-memory state. Setters raise the matching
    /// C# events at once, adapters tell their attached AdapterViews about changes through
    /// DataSetObserver, and Spinner posts its ItemSelected check to the main looper.
    /// </summary>
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged()
        {
        }
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : this(context, null) { }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            if (attrs != null && attrs.GetAttributeValue(LayoutInflater.AndroidNs, "orientation") == "vertical")
            {
                Orientation = Orientation.Vertical;
            }
        }

        public Orientation Orientation { get; set; }
    }

    public class TextView : View
    {
        private string _text = string.Empty;

        public TextView(Context context) : this(context, null) { }
        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            CurrentTextColor = Color.Black.ToArgb();
            if (attrs != null)
            {
                _text = AttributeText(attrs, "text") ?? string.Empty;
                Hint = AttributeText(attrs, "hint");
            }
        }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public string Hint { get; set; }
        public Typeface Typeface { get; set; }
        public int CurrentTextColor { get; private set; }

        /// <summary>
        /// Setting a different text raises TextChanged, then AfterTextChanged.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                var text = value ?? string.Empty;
                // Setting the same text returns here without raising any event, unlike Android,
                // whose setText notifies text watchers even when the text is unchanged.
                if (text == _text)
                {
                    return;
                }
                var before = _text.Length;
                _text = text;
                var changed = TextChanged;
                if (changed != null)
                {
                    changed(this, new TextChangedEventArgs(text, 0, before, text.Length));
                }
                var after = AfterTextChanged;
                if (after != null)
                {
                    after(this, new AfterTextChangedEventArgs(new SpannableStringBuilder(text)));
                }
            }
        }

        public void SetTextColor(Color color)
        {
            CurrentTextColor = color.ToArgb();
        }

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf == null ? null : Typeface.Create(tf, style);
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public abstract class CompoundButton : Button
    {
        private bool _checked;

        protected CompoundButton(Context context) : this(context, null) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        protected CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            _checked = attrs != null && attrs.GetAttributeValue(LayoutInflater.AndroidNs, "checked") == "true";
        }

        protected CompoundButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Setting a different state raises CheckedChange.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (value == _checked)
                {
                    return;
                }
                _checked = value;
                var handler = CheckedChange;
                if (handler != null)
                {
                    handler(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public virtual void Toggle()
        {
            Checked = !Checked;
        }

        /// <summary>
        /// A tap toggles the button, then raises Click.
        /// </summary>
        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; private set; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RadioButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// A radio button is only ever checked by a tap, never unchecked.
        /// </summary>
        public override void Toggle()
        {
            if (!Checked)
            {
                base.Toggle();
            }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : this(context, null) { }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            var source = attrs == null ? 0 : attrs.GetAttributeResourceValue(LayoutInflater.AndroidNs, "src", 0);
            if (source != 0)
            {
                SetImageResource(source);
            }
        }

        public Drawable Drawable { get; private set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }

        public void SetImageResource(int resId)
        {
            SetImageDrawable(Context.Resources.GetDrawable(resId));
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : this(context, null) { }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Max = 100;
        }

        /// <summary>
        /// Progress is stored as given, never clamped to 0..Max, unlike Android's setProgress,
        /// which clamps it.
        /// </summary>
        public virtual int Progress { get; set; }
        public int Max { get; set; }
        public bool Indeterminate { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

        public override int Progress
        {
            get { return base.Progress; }
            set
            {
                if (value == base.Progress)
                {
                    return;
                }
                base.Progress = value;
                var handler = ProgressChanged;
                if (handler != null)
                {
                    handler(this, new ProgressChangedEventArgs(this, value, false));
                }
            }
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser)
            {
                SeekBar = seekBar;
                Progress = progress;
                FromUser = fromUser;
            }

            public SeekBar SeekBar { get; private set; }
            public int Progress { get; private set; }
            public bool FromUser { get; private set; }
        }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : this(context, null) { }

        public DatePicker(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            DateTime = DateTime.Today;
        }

        public DateTime DateTime { get; set; }

        public int Year
        {
            get { return DateTime.Year; }
        }

        /// <summary>
        /// Zero-based, as on Android: January is 0.
        /// </summary>
        public int Month
        {
            get { return DateTime.Month - 1; }
        }

        public int DayOfMonth
        {
            get { return DateTime.Day; }
        }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DateTime = new DateTime(year, month + 1, dayOfMonth);
        }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IAdapter
    {
        private readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public void RegisterDataSetObserver(DataSetObserver observer)
        {
            _observers.Add(observer);
        }

        public void UnregisterDataSetObserver(DataSetObserver observer)
        {
            _observers.Remove(observer);
        }

        /// <summary>
        /// Tells the views showing this adapter; the device reads the rows afresh when it prints.
        /// </summary>
        public void NotifyDataSetChanged()
        {
            foreach (var observer in _observers.ToArray())
            {
                observer.OnChanged();
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return this[position] as Java.Lang.Object;
        }
    }

    /// <summary>
    /// Shows each item's text in its own copy of a layout whose root is a TextView; works on the
    /// list it is given.
    /// </summary>
    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        private readonly Context _context;
        private readonly int _resource;
        private readonly IList<T> _objects;

        public ArrayAdapter(Context context, int textViewResourceId)
            : this(context, textViewResourceId, new List<T>())
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            _context = context;
            _resource = textViewResourceId;
            _objects = objects ?? new List<T>();
        }

        public override int Count
        {
            get { return _objects.Count; }
        }

        public override T this[int position]
        {
            get { return _objects[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(_context).Inflate(_resource, parent, false);
            var text = view as TextView;
            if (text == null)
            {
                throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            }
            var item = _objects[position];
            text.Text = item == null ? string.Empty : item.ToString();
            return view;
        }

        public void Add(T item)
        {
            _objects.Add(item);
            NotifyDataSetChanged();
        }

        public void AddAll(ICollection<T> collection)
        {
            foreach (var item in collection)
            {
                _objects.Add(item);
            }
            NotifyDataSetChanged();
        }

        public void Clear()
        {
            _objects.Clear();
            NotifyDataSetChanged();
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        private readonly Observer _observer;
        private IAdapter _adapter;

        protected AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            _observer = new Observer(this);
            SelectedItemPosition = InvalidPosition;
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public int SelectedItemPosition { get; protected set; }

        public int Count
        {
            get { return _adapter == null ? 0 : _adapter.Count; }
        }

        public IAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                if (_adapter != null)
                {
                    _adapter.UnregisterDataSetObserver(_observer);
                }
                _adapter = value;
                if (_adapter != null)
                {
                    _adapter.RegisterDataSetObserver(_observer);
                }
                OnDataChanged();
            }
        }

        /// <summary>
        /// What a tap on a row does: raises ItemClick with that row.
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            var handler = ItemClick;
            if (handler == null)
            {
                return false;
            }
            handler(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        internal virtual void OnDataChanged()
        {
        }

        protected void RaiseItemSelected(int position)
        {
            var handler = ItemSelected;
            if (handler != null)
            {
                // The view argument is always null and the id is the position here, whereas
                // Android passes the selected row's view and its adapter id.
                handler(this, new ItemSelectedEventArgs(this, null, position, position));
            }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
                : base(parent, view, position, id)
            {
            }
        }

        private sealed class Observer : DataSetObserver
        {
            private readonly AdapterView _view;

            public Observer(AdapterView view)
            {
                _view = view;
            }

            public override void OnChanged()
            {
                _view.OnDataChanged();
            }
        }
    }

    public class ListView : AdapterView
    {
        public ListView(Context context) : this(context, null) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>
    /// As on Android, ItemSelected comes after the current message (at layout), once for the latest
    /// selection; a spinner whose adapter gets items selects the first.
    /// </summary>
    public class Spinner : AdapterView
    {
        private int _notifiedPosition = InvalidPosition;
        private bool _checkPending;

        public Spinner(Context context) : this(context, null) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            ScheduleSelectionCheck();
        }

        internal override void OnDataChanged()
        {
            if (Count == 0)
            {
                SelectedItemPosition = InvalidPosition;
            }
            else if (SelectedItemPosition < 0 || SelectedItemPosition >= Count)
            {
                SelectedItemPosition = 0;
            }
            ScheduleSelectionCheck();
        }

        private void ScheduleSelectionCheck()
        {
            if (_checkPending)
            {
                return;
            }
            _checkPending = true;
            Looper.PostToMain(() =>
            {
                _checkPending = false;
                if (SelectedItemPosition != _notifiedPosition)
                {
                    _notifiedPosition = SelectedItemPosition;
                    if (SelectedItemPosition != InvalidPosition)
                    {
                        RaiseItemSelected(SelectedItemPosition);
                    }
                }
            });
        }
    }

    public class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : this(context, null) { }

        public AutoCompleteTextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            ListSelection = AdapterView.InvalidPosition;
        }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public IAdapter Adapter { get; set; }

        /// <summary>
        /// The highlighted row of the suggestion list.
        /// </summary>
        public int ListSelection { get; set; }

        /// <summary>
        /// What choosing the highlighted suggestion does: its text goes into the box, then
        /// ItemClick is raised with its row view.
        /// </summary>
        public void PerformCompletion()
        {
            if (Adapter == null || ListSelection < 0 || ListSelection >= Adapter.Count)
            {
                return;
            }
            var position = ListSelection;
            // The row view is built fresh with null arguments, and its text is what goes into the
            // box. Android instead converts the adapter item to text and takes it from the
            // drop-down list.
            var row = Adapter.GetView(position, null, null);
            var rowText = row as TextView;
            if (rowText != null)
            {
                Text = rowText.Text;
            }
            var handler = ItemClick;
            if (handler != null)
            {
                // The parent is null and the id is the position here, whereas Android passes the
                // drop-down list view and the adapter's item id.
                handler(this, new AdapterView.ItemClickEventArgs(null, row, position, position));
            }
        }
    }

    public class Toast : Java.Lang.Object
    {
        private readonly string _text;

        private Toast(string text, ToastLength duration)
        {
            _text = text;
            Duration = duration;
        }

        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text, duration);
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration)
        {
            return new Toast(context.Resources.GetString(resId), duration);
        }

        public void Show()
        {
            StandInSystem.ShowToast(_text);
        }
    }
}

namespace Android.Support.V4.View
{
    using View = global::Android.Views.View;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }
    }

    /// <summary>
    /// Pages through its adapter's pages, which it instantiates when the adapter is set; the
    /// current page starts at 0.
    /// </summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context) : this(context, null) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                _adapter = value;
                _currentItem = 0;
                // Every page is instantiated as soon as the adapter is set, unlike Android's
                // ViewPager, which creates only the current page and those within its offscreen
                // limit.
                for (var position = 0; value != null && position < value.Count; position++)
                {
                    value.InstantiateItem(this, position);
                }
            }
        }

        /// <summary>
        /// Moving to another page raises PageSelected.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            if (item == _currentItem)
            {
                return;
            }
            _currentItem = item;
            var handler = PageSelected;
            if (handler != null)
            {
                handler(this, new PageSelectedEventArgs(item));
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; private set; }
        }
    }
}
