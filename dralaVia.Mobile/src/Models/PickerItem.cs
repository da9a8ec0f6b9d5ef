using System.Collections.Generic;

namespace dralaVia.Mobile.Models
{
    /// <summary>
    /// An item of a choice list seen apart from its key's type.
    /// </summary>
    public interface IPickerItem
    {
        object KeyValue { get; }

        string DisplayValue { get; }
    }

    /// <summary>
    /// A choice of a list: its key (the value chosen), its text and optional subtitle, and its rank
    /// in the list. Two items with the same key are the same choice.
    /// </summary>
    public class PickerItem<T> : IPickerItem
    {
        public PickerItem()
        {
        }

        public PickerItem(T key, string displayValue, int? rank = null)
        {
            Key = key;
            DisplayValue = displayValue;
            Rank = rank;
        }

        public T Key { get; set; }

        public string DisplayValue { get; set; }

        public string Subtitle { get; set; }

        public int? Rank { get; set; }

        object IPickerItem.KeyValue => Key;

        public override bool Equals(object obj) => obj is PickerItem<T> other && EqualityComparer<T>.Default.Equals(Key, other.Key);

        public override int GetHashCode() => Key == null ? 0 : EqualityComparer<T>.Default.GetHashCode(Key);

        public override string ToString() => DisplayValue;
    }
}
