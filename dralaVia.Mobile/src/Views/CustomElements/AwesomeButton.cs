using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// A button showing a Font Awesome icon, followed by AddText when given.
    /// </summary>
    public class AwesomeButton : Button
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(AwesomeChar), typeof(AwesomeButton), default(AwesomeChar),
            propertyChanged: (b, o, n) => ((AwesomeButton)b).UpdateText());

        public static readonly BindableProperty AddTextProperty = BindableProperty.Create(nameof(AddText), typeof(string), typeof(AwesomeButton), null,
            propertyChanged: (b, o, n) => ((AwesomeButton)b).UpdateText());

        public AwesomeButton()
        {
            FontFamily = AwesomeLabel.FontName;
            UpdateText();
        }

        public AwesomeChar Icon
        {
            get => (AwesomeChar)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public string AddText
        {
            get => (string)GetValue(AddTextProperty);
            set => SetValue(AddTextProperty, value);
        }

        private void UpdateText()
        {
            var glyph = IcoGlyphs.Glyph(Icon);
            Text = string.IsNullOrEmpty(AddText) ? glyph : $"{glyph} {AddText}";
        }
    }
}
