/*
 * An ObservableCollection that changes many items at once. It edits the protected Items list
 * directly, which raises no per-item events, and then sends a single Reset notification so bound
 * views reload once.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace dralaVia.Mobile.Helpers
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection()
        {
        }
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> collection) 
        {
            if (collection == null) { throw new System.ArgumentNullException("collection"); }
            foreach (var i in collection) { Items.Add(i); }
            // Reset is raised even when the input was empty. Only CollectionChanged is raised,
            // with no Count or indexer property-change notifications.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        public void UpdateCollection()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            if (collection == null) { throw new System.ArgumentNullException("collection"); }
            // Remove drops only the first equal item for each entry and ignores entries that are
            // not present.
            foreach (var i in collection) { Items.Remove(i); }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Leaves the collection holding only this one item.
        /// </summary>
        public void Replace(T item) => ReplaceRange(new[] { item });

        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (collection == null) { throw new System.ArgumentNullException("collection"); }
            Items.Clear();
            foreach (var i in collection) { Items.Add(i); }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
