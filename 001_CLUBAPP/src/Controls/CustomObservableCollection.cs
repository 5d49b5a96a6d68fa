/*
 * ObservableCollection that can signal a change inside one item by raising a Replace event for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CLUBAPP.Controls
{
    public class CustomObservableCollection<T> : ObservableCollection<T>
    {
        public CustomObservableCollection() : base() { }

        public CustomObservableCollection(IEnumerable<T> items) : this()
        {
            foreach (var item in items)
                this.Add(item);
        }

        /// <summary>
        /// Raises Replace with the item as both old and new value at its current index, so bound
        /// views redraw that entry. IndexOf returns the first match, so with duplicates only that
        /// entry is reported.
        /// </summary>
        public void ReportItemChange(T item)
        {
            var args = new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Replace,
                item, item, this.IndexOf(item));

            this.OnCollectionChanged(args);
        }
    }
}
