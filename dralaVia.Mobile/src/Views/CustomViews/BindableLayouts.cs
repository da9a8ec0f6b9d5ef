using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using dralaVia.Mobile.Interfaces;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// Fills a layout with one view per item of its ItemsSource, made from ItemTemplate (a
    /// DataTemplateSelector is asked per item; a ViewCell gives its View), and follows the
    /// collection's changes. Views taken out are kept in RecycleBin for the next items.
    /// </summary>
    internal static class BindableLayoutFiller
    {
        public static void ItemsSourceChanged(IBindableLayout layout, object oldValue, object newValue, NotifyCollectionChangedEventHandler handler)
        {
            if (oldValue is INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= handler;
            layout.ObservableCollection = newValue as INotifyCollectionChanged;
            if (layout.ObservableCollection != null) layout.ObservableCollection.CollectionChanged += handler;
            Fill(layout);
        }

        public static void Fill(IBindableLayout layout, bool templateChanged = false)
        {
            // Views of another template can't serve again.
            if (templateChanged) layout.RecycleBin.Clear();
            else
            {
                foreach (var view in layout.Children)
                {
                    view.BindingContext = null;
                    layout.RecycleBin.Push(view);
                }
            }

            layout.Children.Clear();
            if (layout.ItemsSource == null || layout.ItemTemplate == null) return;

            foreach (var item in layout.ItemsSource.ToList())
            {
                var view = CreateView(layout, item);
                if (view != null) layout.Children.Add(view);
            }
        }

        private static View CreateView(IBindableLayout layout, object item)
        {
            var template = layout.ItemTemplate is DataTemplateSelector selector
                ? selector.SelectTemplate(item, layout as BindableObject)
                : layout.ItemTemplate;
            if (template == null) return null;

            // A plain template's views are all alike, so a recycled one can serve again.
            View view = null;
            if (!(layout.ItemTemplate is DataTemplateSelector) && layout.RecycleBin.Count > 0) view = layout.RecycleBin.Pop();
            if (view == null)
            {
                var content = template.CreateContent();
                view = content is ViewCell cell ? cell.View : content as View;
            }

            if (view != null) view.BindingContext = item;
            return view;
        }
    }

    public class BindableStackLayout : StackLayout, IBindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableStackLayout), null,
            propertyChanged: (b, o, n) => { var layout = (BindableStackLayout)b; BindableLayoutFiller.ItemsSourceChanged(layout, o, n, layout.OnCollectionChanged); });
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(BindableStackLayout), null,
            propertyChanged: (b, o, n) => BindableLayoutFiller.Fill((BindableStackLayout)b, true));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public INotifyCollectionChanged ObservableCollection { get; set; }

        public Stack<View> RecycleBin { get; } = new Stack<View>();

        IEnumerable<object> IBindableLayout.ItemsSource { get => ItemsSource?.Cast<object>(); set => ItemsSource = value; }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BindableLayoutFiller.Fill(this);
    }

    public class BindableFlexLayout : FlexLayout, IBindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableFlexLayout), null,
            propertyChanged: (b, o, n) => { var layout = (BindableFlexLayout)b; BindableLayoutFiller.ItemsSourceChanged(layout, o, n, layout.OnCollectionChanged); });
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(BindableFlexLayout), null,
            propertyChanged: (b, o, n) => BindableLayoutFiller.Fill((BindableFlexLayout)b, true));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public INotifyCollectionChanged ObservableCollection { get; set; }

        public Stack<View> RecycleBin { get; } = new Stack<View>();

        IEnumerable<object> IBindableLayout.ItemsSource { get => ItemsSource?.Cast<object>(); set => ItemsSource = value; }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BindableLayoutFiller.Fill(this);
    }

    /// <summary>
    /// A grid whose cells come from ItemsSource; the template places each view (Grid.Row and
    /// Grid.Column bound to the item).
    /// </summary>
    public class BindableGrid : Grid, IBindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableGrid), null,
            propertyChanged: (b, o, n) => { var layout = (BindableGrid)b; BindableLayoutFiller.ItemsSourceChanged(layout, o, n, layout.OnCollectionChanged); });
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(BindableGrid), null,
            propertyChanged: (b, o, n) => BindableLayoutFiller.Fill((BindableGrid)b, true));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        public INotifyCollectionChanged ObservableCollection { get; set; }

        public Stack<View> RecycleBin { get; } = new Stack<View>();

        IEnumerable<object> IBindableLayout.ItemsSource { get => ItemsSource?.Cast<object>(); set => ItemsSource = value; }

        IList<View> IBindableLayout.Children => Children;

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BindableLayoutFiller.Fill(this);
    }
}
