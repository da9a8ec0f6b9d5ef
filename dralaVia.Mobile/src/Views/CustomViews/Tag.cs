using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A small rounded label (status, kind of affaire...): an optional pictogram (Icon) or Font
    /// Awesome icon (AwesomeIcon) before its Text, all in TextColor.
    /// </summary>
    public class Tag : Frame
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Tag), null,
            propertyChanged: (b, o, n) => ((Tag)b)._label.Text = (string)n);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Tag), Color.Default,
            propertyChanged: (b, o, n) => ((Tag)b).UpdateColors());
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(IcoEnum), typeof(Tag), IcoEnum.None,
            propertyChanged: (b, o, n) => ((Tag)b).UpdateIcons());
        public static readonly BindableProperty AwesomeIconProperty = BindableProperty.Create(nameof(AwesomeIcon), typeof(AwesomeChar?), typeof(Tag), null,
            propertyChanged: (b, o, n) => ((Tag)b).UpdateIcons());
        public static readonly BindableProperty LabelAutomationIdProperty = BindableProperty.Create(nameof(LabelAutomationId), typeof(string), typeof(Tag), null,
            // Forms lets an AutomationId be set once: a row's tag keeps its first one when the row is unhooked.
            propertyChanged: (b, o, n) => { if (((Tag)b)._label.AutomationId == null) ((Tag)b)._label.AutomationId = (string)n; });

        private readonly Label _label;
        private readonly IcoLabel _icon;
        private readonly AwesomeLabel _awesomeIcon;

        public Tag()
        {
            Padding = new Thickness(8, 3);
            CornerRadius = 10;
            HasShadow = false;
            HorizontalOptions = LayoutOptions.Start;
            _label = new Label { FontSize = 12, VerticalOptions = LayoutOptions.Center };
            _icon = new IcoLabel { FontSize = 12, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            _awesomeIcon = new AwesomeLabel { FontSize = 12, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 4, Children = { _icon, _awesomeIcon, _label } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public IcoEnum Icon
        {
            get => (IcoEnum)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public AwesomeChar? AwesomeIcon
        {
            get => (AwesomeChar?)GetValue(AwesomeIconProperty);
            set => SetValue(AwesomeIconProperty, value);
        }

        public string LabelAutomationId
        {
            get => (string)GetValue(LabelAutomationIdProperty);
            set => SetValue(LabelAutomationIdProperty, value);
        }

        private void UpdateColors()
        {
            _label.TextColor = _icon.TextColor = _awesomeIcon.TextColor = TextColor;
        }

        private void UpdateIcons()
        {
            _icon.Icon = Icon;
            _icon.IsVisible = Icon != IcoEnum.None;
            _awesomeIcon.IsVisible = AwesomeIcon.HasValue;
            if (AwesomeIcon.HasValue) _awesomeIcon.Icon = AwesomeIcon.Value;
        }
    }
}
