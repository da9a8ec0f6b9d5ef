using System;
using System.Collections;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// The suggestions shown under an entry while typing: one row per item of ItemsSource (from
    /// ItemTemplate, else the item's text), at most suggestionLength rows high. Tapping a row
    /// raises ItemTapped with the row (its BindingContext is the item). With canUpdate, a last row
    /// asks for fresher suggestions (Update).
    /// </summary>
    public class AutoCompleteView : ContentView
    {
        private const double RowHeight = 40;

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(AutoCompleteView), null,
            propertyChanged: (b, o, n) => ((AutoCompleteView)b)._list.ItemsSource = (IEnumerable)n);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(AutoCompleteView), null,
            propertyChanged: (b, o, n) => ((AutoCompleteView)b).UpdateTemplate());

        private readonly BindableStackLayout _list;

        public event EventHandler Update;
        public event EventHandler ItemTapped;

        public AutoCompleteView(bool canUpdate, bool showBorder, int suggestionLength)
        {
            _list = new BindableStackLayout { Spacing = 0 };
            UpdateTemplate();

            var layout = new StackLayout { Spacing = 0, Children = { new ScrollView { Content = _list, HeightRequest = RowHeight * Math.Max(1, suggestionLength) } } };
            if (canUpdate)
            {
                var update = new AwesomeButton { Icon = AwesomeChar.FaRefresh, AddText = "Mettre à jour les suggestions", BackgroundColor = Color.Transparent, AutomationId = "AutoComplete_Update" };
                update.Clicked += (s, e) => Update?.Invoke(this, e);
                layout.Children.Add(update);
            }

            Content = showBorder
                ? (View)new Frame { Padding = 0, HasShadow = false, BorderColor = Color.FromHex("#B4C6DE"), Content = layout }
                : layout;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        private void UpdateTemplate()
        {
            var itemTemplate = ItemTemplate;
            _list.ItemTemplate = new DataTemplate(() =>
            {
                View row;
                if (itemTemplate != null)
                {
                    var content = itemTemplate.CreateContent();
                    row = content is ViewCell cell ? cell.View : (View)content;
                }
                else
                {
                    var label = new Label { VerticalTextAlignment = TextAlignment.Center, Padding = new Thickness(10, 0) };
                    label.SetBinding(Label.TextProperty, ".");
                    row = label;
                }

                var holder = new ContentView { Content = row, MinimumHeightRequest = RowHeight };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => ItemTapped?.Invoke(holder, e);
                holder.GestureRecognizers.Add(tap);
                return holder;
            });
        }
    }

    /// <summary>
    /// A chosen value shown as a token; tapping it (Clicked) takes it away.
    /// </summary>
    public class TokenTemplate : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TokenTemplate), null,
            propertyChanged: (b, o, n) => ((TokenTemplate)b)._label.Text = n?.ToString());

        private readonly Label _label;

        public event EventHandler Clicked;

        public TokenTemplate()
        {
            _label = new Label { VerticalOptions = LayoutOptions.Center, TextColor = Color.FromHex(AppConfig.TextBlue) };
            var remove = new AwesomeLabel { Icon = AwesomeChar.FaTimes, VerticalOptions = LayoutOptions.Center, TextColor = Color.FromHex(AppConfig.TextBlue) };
            Content = new Frame
            {
                Padding = new Thickness(8, 3),
                Margin = new Thickness(2),
                CornerRadius = 10,
                HasShadow = false,
                BackgroundColor = Color.FromHex(AppConfig.BackBlue),
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { _label, remove } }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Clicked?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
