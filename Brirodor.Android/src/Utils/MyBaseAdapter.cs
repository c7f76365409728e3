using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Brirodor.Android.Utils
{
    /// <summary>
    /// List adapter over its own copy of the items: each row is the given layout, filled by a view
    /// holder that is made once per row view and kept in its Tag.
    /// </summary>
    public abstract class MyBaseAdapter<T> : BaseAdapter<T>
    {
        private readonly Context _context;
        private readonly int _layoutResourceId;

        protected MyBaseAdapter(Context context, int layoutResourceId, IList<T> items)
        {
            _context = context;
            _layoutResourceId = layoutResourceId;
            // Never null, so callers can compare and refill it before the first load.
            Items = items != null ? new List<T>(items) : new List<T>();
        }

        public IList<T> Items { get; private set; }

        public override int Count
        {
            get { return Items.Count; }
        }

        public override T this[int position]
        {
            get { return Items[position]; }
        }

        public abstract void UnSelectAllItems();

        protected abstract ViewHolder CreateViewHolder(View convertView, int position);

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
            {
                convertView = LayoutInflater.From(_context).Inflate(_layoutResourceId, parent, false);
                convertView.Tag = CreateViewHolder(convertView, position);
            }
            ((ViewHolder)convertView.Tag).SetValues(Items[position]);
            return convertView;
        }

        /// <summary>
        /// Holds a row's views and shows an item in them.
        /// </summary>
        public abstract class ViewHolder : Java.Lang.Object
        {
            public abstract void SetValues(T listItem);
        }
    }
}
