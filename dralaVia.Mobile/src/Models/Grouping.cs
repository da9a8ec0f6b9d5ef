using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace dralaVia.Mobile.Models
{
    /// <summary>
    /// A group of a grouped list: its Key (shown as the group's header) and its items.
    /// </summary>
    public class Grouping<TKey, TItem> : ObservableCollection<TItem>
    {
        public Grouping(TKey key, IEnumerable<TItem> items) : base(items)
        {
            Key = key;
        }

        public TKey Key { get; }
    }
}
