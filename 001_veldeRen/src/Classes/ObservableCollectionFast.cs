/*
 * Adds many items while raising one reset notification instead of one notification per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace veldeRen.Classes
{
    /// <summary>
    /// Observable collection that adds a range of items with a single change notification.
    /// </summary>
    public class ObservableCollectionFast<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            // Throws when called from inside a CollectionChanged handler that is still running, in
            // the same way the base Add does.
            CheckReentrancy();

            foreach (var item in items)
            {
                // Adding to the inner list raises no events. The notifications below are sent
                // once, even for an empty range.
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // Reset tells listeners to reread the whole list, because no single Add event
            // describes the range.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
