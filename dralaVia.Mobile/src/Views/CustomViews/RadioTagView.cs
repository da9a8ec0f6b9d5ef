using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A choice shown as a tag (pictogram and text), filled when selected.
    /// </summary>
    public class RadioTagView : RadioButtonBase
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(IcoEnum), typeof(RadioTagView), IcoEnum.None,
            propertyChanged: (b, o, n) => ((RadioTagView)b).UpdateLook());

        private readonly Frame _frame;
        private readonly IcoLabel _icon;
        private readonly Label _label;

        public RadioTagView()
        {
            _icon = new IcoLabel { VerticalOptions = LayoutOptions.Center };
            _label = new Label { VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };
            _frame = new Frame
            {
                Padding = new Thickness(10, 5),
                CornerRadius = 12,
                HasShadow = false,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _icon, _label } }
            };
            Content = _frame;
            UpdateLook();
        }

        public IcoEnum Icon
        {
            get => (IcoEnum)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        protected override void UpdateLook()
        {
            if (_frame == null) return;
            _label.Text = Text;
            _icon.Icon = Icon;
            _icon.IsVisible = Icon != IcoEnum.None;
            var blue = Color.FromHex(AppConfig.TextBlue);
            _frame.BackgroundColor = IsSelected ? blue : Color.FromHex(AppConfig.BackBlue);
            _label.TextColor = _icon.TextColor = IsSelected ? Color.White : blue;
            if (FontSize != NamedSize.Default) _label.FontSize = Size(FontSize, typeof(Label));
        }
    }
}
