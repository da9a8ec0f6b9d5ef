using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace dralaVia.Mobile.Interfaces
{
    // Declare ItemsSource and ItemTemplate properties but don't implement the commanding children
    // methods because we need children to be plain List<View> so we can recycle its items
    // Declaring ItemsSource and ItemTemplate will allow software engineers to use this interface to bind data.
    // These properties need to be of this type, we don't provide its implementation!
    public interface IBindableLayout
    {
        /// <summary>
        /// ObservableCollection is kept beside ItemsSource so collection change events can be
        /// watched.
        /// </summary>
        INotifyCollectionChanged ObservableCollection { get; set; }
        IEnumerable<object> ItemsSource { get; set; }
        DataTemplate ItemTemplate { get; set; }

        IList<View> Children { get; }

        /// <summary>
        /// Children stays a plain IList of views so items removed from it can be kept in RecycleBin
        /// and reused instead of inflated again from ItemTemplate.
        /// </summary>
        Stack<View> RecycleBin { get; }
    }
}
