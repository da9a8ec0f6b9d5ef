using System;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// The floating "+" button of a list page (bottom right).
    /// </summary>
    public class FabView : ContentView
    {
        public event EventHandler Tapped;

        public FabView()
        {
            HorizontalOptions = LayoutOptions.End;
            VerticalOptions = LayoutOptions.End;
            Margin = new Thickness(0, 0, 20, 20);
            var button = new AwesomeButton
            {
                Icon = AwesomeChar.FaPlus,
                FontSize = 24,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#90C84C"),
                WidthRequest = 56,
                HeightRequest = 56,
                CornerRadius = 28
            };
            button.Clicked += (s, e) => Tapped?.Invoke(this, e);
            Content = button;
        }
    }

    /// <summary>
    /// A round button showing a Font Awesome icon.
    /// </summary>
    public class CircleButton : AwesomeButton
    {
        public CircleButton()
        {
            WidthRequest = 40;
            HeightRequest = 40;
            CornerRadius = 20;
            Padding = 0;
        }
    }

    /// <summary>
    /// An entry of the settings menu: icon and text; Tapped when touched.
    /// </summary>
    public class SecondaryMenuItem : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SecondaryMenuItem), null,
            propertyChanged: (b, o, n) => ((SecondaryMenuItem)b)._label.Text = (string)n);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(AwesomeChar), typeof(SecondaryMenuItem), default(AwesomeChar),
            propertyChanged: (b, o, n) => ((SecondaryMenuItem)b)._icon.Icon = (AwesomeChar)n);

        private readonly Label _label;
        private readonly AwesomeLabel _icon;

        public event EventHandler Tapped;

        public SecondaryMenuItem()
        {
            _icon = new AwesomeLabel { WidthRequest = 30, VerticalOptions = LayoutOptions.Center, TextColor = Color.FromHex(AppConfig.TextBlue) };
            _label = new Label { VerticalOptions = LayoutOptions.Center };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10), Children = { _icon, _label } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => Tapped?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public AwesomeChar Icon
        {
            get => (AwesomeChar)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    /// <summary>
    /// A frame around a block of a form, outlined in red while the block is not valid.
    /// </summary>
    public class ValidableFrame : Frame
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ValidableFrame), true,
            propertyChanged: (b, o, n) => ((ValidableFrame)b).UpdateBorder());

        public ValidableFrame()
        {
            HasShadow = false;
            Padding = new Thickness(10);
            Margin = new Thickness(0, 5);
            UpdateBorder();
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        private void UpdateBorder()
        {
            BorderColor = IsValid ? Color.FromHex("#B4C6DE") : Color.FromHex(AppConfig.TextRed);
        }
    }
}
