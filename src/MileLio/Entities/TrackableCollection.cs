/*
 * Observable collection that ignores items it already contains and clears by removing items one at
 * a time, so a Remove notification is raised per item instead of a single reset. RemoveWithDelete
 * also marks the removed item as deleted through its change tracker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MileLio.Entities
{
    public class TrackableCollection<T> : ObservableCollection<T>
    {
        //it's necessary override ClearItems Method in order to ObservableCollection methods Move and Remove call events
        protected override void ClearItems()
        {
            // Works on a copy because removing from the collection while enumerating it would
            // fail.
            var items = new List<T>(this);
            items.ForEach(x => base.Remove(x));
        }

        protected override void InsertItem(int index, T item)
        {
            // Duplicates, judged by Contains and the item's default equality, are silently
            // dropped, so adding an item already present does nothing.
            if (!this.Contains(item))
                base.InsertItem(index, item);
        }
        public void RemoveWithDelete(T item)
        {
            this.Remove(item);
            var trackedItem = item as IObjectWithChangeTracker;
            // The item must implement IObjectWithChangeTracker; otherwise the cast gives null and
            // this line throws after the item has already been removed.
            trackedItem.MarkAsDeleted();
        }
    }
}
