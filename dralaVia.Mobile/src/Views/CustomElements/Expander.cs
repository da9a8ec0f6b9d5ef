using System;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// A header (Text and a chevron) that shows or hides its Content when tapped; closed at first.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public class Expander : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Expander), null);
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false,
            propertyChanged: (b, o, n) => ((Expander)b).UpdateExpanded());
        public static readonly new BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), null,
            propertyChanged: (b, o, n) => ((Expander)b).SetBody((View)n));

        private readonly AwesomeLabel _chevron;
        private readonly ContentView _body;

        public Expander()
        {
            var title = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            _chevron = new AwesomeLabel { Icon = AwesomeChar.FaChevronRight, VerticalOptions = LayoutOptions.Center };

            var header = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _chevron, title } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
            header.GestureRecognizers.Add(tap);

            _body = new ContentView { IsVisible = false };
            base.Content = new StackLayout { Spacing = 0, Children = { header, _body } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public new View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        private void SetBody(View view) => _body.Content = view;

        private void UpdateExpanded()
        {
            _body.IsVisible = IsExpanded;
            _chevron.Icon = IsExpanded ? AwesomeChar.FaChevronDown : AwesomeChar.FaChevronRight;
        }
    }
}
