using System.Collections;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A titled list of radio buttons, one per item of ItemsSource. SelectedItem (two-way) holds
    /// the chosen item's key: a PickerItem's Key, else the item itself. Choosing raises Selected
    /// (text and key) and ValueChanged.
    /// </summary>
    public class RadioGroupView : ContentView
    {
        public delegate void ValueChangedHandler(object sender);
        public delegate void SelectedHandler(string text, object key);

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadioGroupView), null,
            propertyChanged: (b, o, n) => ((RadioGroupView)b).BuildItems());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioGroupView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioGroupView)b).UpdateSelection());
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(RadioGroupView), null,
            propertyChanged: (b, o, n) => ((RadioGroupView)b).UpdateTitle());
        public static readonly BindableProperty TitleHorizontalOptionsProperty = BindableProperty.Create(nameof(TitleHorizontalOptions), typeof(LayoutOptions), typeof(RadioGroupView), LayoutOptions.Start,
            propertyChanged: (b, o, n) => ((RadioGroupView)b).UpdateTitle());
        public static readonly BindableProperty TitleTextAlignmentProperty = BindableProperty.Create(nameof(TitleTextAlignment), typeof(TextAlignment), typeof(RadioGroupView), TextAlignment.Start,
            propertyChanged: (b, o, n) => ((RadioGroupView)b).UpdateTitle());

        private readonly Label _title;
        private readonly StackLayout _list;

        public event ValueChangedHandler ValueChanged;
        public event SelectedHandler Selected;

        public RadioGroupView()
        {
            _title = new Label { IsVisible = false, FontAttributes = FontAttributes.Bold };
            _list = new StackLayout { Spacing = 0 };
            Content = new StackLayout { Children = { _title, _list } };

            // ValidationHelper shows this control's errors beside the element named "List".
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("List", _list);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public LayoutOptions TitleHorizontalOptions
        {
            get => (LayoutOptions)GetValue(TitleHorizontalOptionsProperty);
            set => SetValue(TitleHorizontalOptionsProperty, value);
        }

        public TextAlignment TitleTextAlignment
        {
            get => (TextAlignment)GetValue(TitleTextAlignmentProperty);
            set => SetValue(TitleTextAlignmentProperty, value);
        }

        public static object KeyOf(object item) => item is IPickerItem pickerItem ? pickerItem.KeyValue : item;

        public static string TextOf(object item)
        {
            switch (item)
            {
                case null: return string.Empty;
                case IPickerItem pickerItem: return pickerItem.DisplayValue;
                case System.Enum value: return value.GetEnumDescription();
                default: return item.ToString();
            }
        }

        private void BuildItems()
        {
            _list.Children.Clear();
            if (ItemsSource == null) return;

            foreach (var item in ItemsSource)
            {
                var radio = new RadioItemView { Text = TextOf(item), Key = KeyOf(item), SelectedKey = SelectedItem, IsEnabled = IsEnabled };
                radio.SelectionChanged += Radio_OnSelectionChanged;
                _list.Children.Add(radio);
            }
        }

        private void Radio_OnSelectionChanged(object sender, string text, object key, bool isSelected)
        {
            SelectedItem = key;
            Selected?.Invoke(text, key);
            ValueChanged?.Invoke(this);
        }

        private void UpdateSelection()
        {
            foreach (var child in _list.Children)
            {
                if (child is RadioItemView radio) radio.SelectedKey = SelectedItem;
            }
        }

        private void UpdateTitle()
        {
            _title.Text = Title;
            _title.IsVisible = !string.IsNullOrEmpty(Title);
            _title.HorizontalOptions = TitleHorizontalOptions;
            _title.HorizontalTextAlignment = TitleTextAlignment;
        }
    }
}
