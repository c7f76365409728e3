// Stand-in for MvvmCross's Android list views (Cirrious.MvvmCross.Binding.Droid.Views): adapters over an ItemsSource whose rows are item templates bound to their items.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    /// <summary>
    /// A row: its item template inflated bound to its item, which can be swapped for another.
    /// </summary>
    public class MvxListItemView : FrameLayout, IMvxBindingContextOwner
    {
        public MvxListItemView(Context context, IMvxLayoutInflater layoutInflater, object dataContext, int templateId)
            : base(context)
        {
            TemplateId = templateId;
            BindingContext = new MvxAndroidBindingContext(context, layoutInflater, dataContext);
            this.BindingInflate(templateId, this);
        }

        public int TemplateId { get; private set; }
        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }
    }

    /// <summary>
    /// Rows for the items of ItemsSource, following its changes; with no item template a row is a
    /// text view showing the item's ToString().
    /// </summary>
    public class MvxAdapter : BaseAdapter
    {
        private readonly Context _context;
        private IEnumerable _itemsSource;

        public MvxAdapter(Context context)
        {
            _context = context;
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                var old = _itemsSource as INotifyCollectionChanged;
                if (old != null)
                {
                    old.CollectionChanged -= OnCollectionChanged;
                }
                _itemsSource = value;
                var changing = value as INotifyCollectionChanged;
                if (changing != null)
                {
                    changing.CollectionChanged += OnCollectionChanged;
                }
                NotifyDataSetChanged();
            }
        }

        public override int Count
        {
            get { return _itemsSource == null ? 0 : _itemsSource.Cast<object>().Count(); }
        }

        public virtual object GetRawItem(int position)
        {
            return _itemsSource.Cast<object>().ElementAt(position);
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return GetRawItem(position) as Java.Lang.Object;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = GetRawItem(position);
            if (ItemTemplateId == 0)
            {
                // With no item template this stub builds a bare TextView, while MvvmCross inflates
                // Android's simple list item layout and shows the item's ToString() in it.
                var text = convertView as TextView ?? new TextView(_context);
                text.Text = item == null ? string.Empty : item.ToString();
                return text;
            }
            var row = convertView as MvxListItemView;
            if (row == null || row.TemplateId != ItemTemplateId)
            {
                return new MvxListItemView(_context, new MvxLayoutInflaterHolder(() => LayoutInflater.From(_context)), item, ItemTemplateId);
            }
            row.DataContext = item;
            return row;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// A list over ItemsSource (item template: MvxItemTemplate); a tapped row's item goes to the
    /// ItemClick command.
    /// </summary>
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Adapter = new MvxAdapter(context) { ItemTemplateId = TemplateId(attrs) };
            base.ItemClick += (sender, args) => Execute(ItemClick, MvxAdapter.GetRawItem(args.Position));
        }

        public new ICommand ItemClick { get; set; }

        public MvxAdapter MvxAdapter
        {
            get { return (MvxAdapter)Adapter; }
        }

        public IEnumerable ItemsSource
        {
            get { return MvxAdapter.ItemsSource; }
            set { MvxAdapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return MvxAdapter.ItemTemplateId; }
            set { MvxAdapter.ItemTemplateId = value; }
        }

        internal static int TemplateId(IAttributeSet attrs)
        {
            return attrs == null ? 0 : attrs.GetAttributeResourceValue(null, "MvxItemTemplate", 0);
        }

        internal static void Execute(ICommand command, object item)
        {
            if (command != null && command.CanExecute(item))
            {
                command.Execute(item);
            }
        }
    }

    /// <summary>
    /// A spinner over ItemsSource (item template: MvxItemTemplate); the selected item goes to the
    /// HandleItemSelected command.
    /// </summary>
    public class MvxSpinner : Spinner
    {
        public MvxSpinner(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Adapter = new MvxAdapter(context) { ItemTemplateId = MvxListView.TemplateId(attrs) };
            ItemSelected += (sender, args) => MvxListView.Execute(HandleItemSelected, MvxAdapter.GetRawItem(args.Position));
        }

        public ICommand HandleItemSelected { get; set; }

        public MvxAdapter MvxAdapter
        {
            get { return (MvxAdapter)Adapter; }
        }

        public IEnumerable ItemsSource
        {
            get { return MvxAdapter.ItemsSource; }
            set { MvxAdapter.ItemsSource = value; }
        }

        public int ItemTemplateId
        {
            get { return MvxAdapter.ItemTemplateId; }
            set { MvxAdapter.ItemTemplateId = value; }
        }
    }
}
