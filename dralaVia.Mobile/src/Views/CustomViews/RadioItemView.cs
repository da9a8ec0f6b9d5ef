using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A radio button: a circle (filled when selected) and its text.
    /// </summary>
    public class RadioItemView : RadioButtonBase
    {
        private readonly AwesomeLabel _circle;
        private readonly Label _label;

        public RadioItemView()
        {
            _circle = new AwesomeLabel { VerticalOptions = LayoutOptions.Center, TextColor = Color.FromHex(AppConfig.TextBlue) };
            _label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(0, 5), Children = { _circle, _label } };
            UpdateLook();
        }

        protected override void UpdateLook()
        {
            if (_label == null) return;
            _label.Text = Text;
            _circle.Icon = IsSelected ? AwesomeChar.FaDotCircleO : AwesomeChar.FaCircleO;
            if (FontSize != NamedSize.Default) _label.FontSize = Size(FontSize, typeof(Label));
        }
    }
}
