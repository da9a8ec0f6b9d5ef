using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// A label showing one Font Awesome icon.
    /// </summary>
    public class AwesomeLabel : Label
    {
        public const string FontName = "FontAwesome";

        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(AwesomeChar), typeof(AwesomeLabel), default(AwesomeChar),
            propertyChanged: (b, o, n) => ((AwesomeLabel)b).Text = IcoGlyphs.Glyph((AwesomeChar)n));

        public AwesomeLabel()
        {
            FontFamily = FontName;
            Text = IcoGlyphs.Glyph(Icon);
        }

        public AwesomeChar Icon
        {
            get => (AwesomeChar)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    /// <summary>
    /// A label showing one of the application's pictograms.
    /// </summary>
    public class IcoLabel : Label
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(IcoEnum), typeof(IcoLabel), IcoEnum.None,
            propertyChanged: (b, o, n) => ((IcoLabel)b).Text = IcoGlyphs.Glyph((IcoEnum)n));

        public IcoLabel()
        {
            FontFamily = AwesomeLabel.FontName;
        }

        public IcoEnum Icon
        {
            get => (IcoEnum)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }
}
