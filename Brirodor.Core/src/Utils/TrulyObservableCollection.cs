/*
 * Extends ObservableCollection so that a property change on any contained item raises a Reset
 * collection change. It keeps item subscriptions in step through its own CollectionChanged handler
 * and a ClearItems override.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Brirodor.Core.Utils
{
    public class TrulyObservableCollection<T> : ObservableCollection<T>
    where T : INotifyPropertyChanged
    {
        public TrulyObservableCollection()
            : base()
        {
            // Hooked after construction so that later adds, removes and replacements keep
            // subscriptions current.
            CollectionChanged += TrulyObservableCollection_Changed;
        }

        public TrulyObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
            // The base constructor copies the items without raising CollectionChanged, so these
            // items are subscribed here directly.
            foreach (T item in collection)
                item.PropertyChanged += ItemPropertyChanged;
            CollectionChanged += TrulyObservableCollection_Changed;
        }

        /// <summary>
        /// Removed and replaced items are let go, and added and replacing items followed.
        /// </summary>
        public virtual void TrulyObservableCollection_Changed(object sender, NotifyCollectionChangedEventArgs arg)
        {
            if (arg.OldItems != null)
                foreach (T item in arg.OldItems)
                    item.PropertyChanged -= ItemPropertyChanged;
            if (arg.NewItems != null)
                foreach (T item in arg.NewItems)
                    item.PropertyChanged += ItemPropertyChanged;
        }

        /// <summary>
        /// Clear raises Reset without the old items, so they are let go here first.
        /// </summary>
        protected override void ClearItems()
        {
            foreach (T item in this)
                item.PropertyChanged -= ItemPropertyChanged;
            base.ClearItems();
        }

        public virtual void ItemPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Reset carries no old or new item lists, so the handler above leaves subscriptions
            // alone; listeners must re-read the whole collection after any item change.
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
