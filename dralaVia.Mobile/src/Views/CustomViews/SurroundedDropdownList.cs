using System.Collections;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A framed drop-down list with its caption (Placeholder): Items to choose from, SelectedItem
    /// (two-way) the chosen one; ValueChanged when the user picks.
    /// </summary>
    public class SurroundedDropdownList : ContentView
    {
        public delegate void EventHandler(object sender);

        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IEnumerable), typeof(SurroundedDropdownList), null,
            propertyChanged: (b, o, n) => ((SurroundedDropdownList)b).UpdateItems());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SurroundedDropdownList), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SurroundedDropdownList)b).UpdateSelection());
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SurroundedDropdownList), null,
            propertyChanged: (b, o, n) => ((SurroundedDropdownList)b).UpdatePlaceholder());

        private readonly Label _title;
        private readonly Picker _picker;
        private bool _updating;

        public event EventHandler ValueChanged;

        public SurroundedDropdownList()
        {
            Margin = 5;
            _title = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)), TextColor = Color.FromHex(AppConfig.TextBlue) };
            _picker = new Picker();
            _picker.SelectedIndexChanged += Picker_OnSelectedIndexChanged;

            // ValidationHelper shows this control's errors in the element named "ItemsPanel".
            var itemsPanel = new StackLayout
            {
                Spacing = 0,
                Children = { new Frame { Padding = new Thickness(8, 0), HasShadow = false, BorderColor = Color.FromHex("#B4C6DE"), Content = _picker } }
            };
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("ItemsPanel", itemsPanel);

            Content = new StackLayout { Spacing = 0, Children = { _title, itemsPanel } };
        }

        public IEnumerable Items
        {
            get => (IEnumerable)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public void FocusElement() => _picker.Focus();

        private void UpdateItems()
        {
            _updating = true;
            _picker.ItemsSource = Items as IList ?? Items?.Cast<object>().ToList();
            _updating = false;
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            _updating = true;
            _picker.SelectedItem = SelectedItem;
            // A choice that the owner left out of Items still shows, in the picker's title.
            _picker.Title = _picker.SelectedIndex < 0 && SelectedItem != null ? SelectedItem.ToString() : Placeholder;
            _updating = false;
        }

        private void UpdatePlaceholder()
        {
            _title.Text = Placeholder;
            _picker.Title = Placeholder;
        }

        private void Picker_OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_updating || _picker.SelectedIndex < 0) return;
            // Passed on once the picker has finished its own change, as the owner may rebuild Items.
            var item = _picker.SelectedItem;
            Device.BeginInvokeOnMainThread(() =>
            {
                SelectedItem = item;
                ValueChanged?.Invoke(this);
            });
        }
    }
}
