using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// The shape of a form's tab: a box with rounded top corners filled with TabColor and outlined
    /// with BorderColor (drawn by the Android TabRenderer).
    /// </summary>
    public class RoundedBoxView : BoxView
    {
        public static readonly BindableProperty TabColorProperty = BindableProperty.Create(nameof(TabColor), typeof(Color), typeof(RoundedBoxView), Color.Default);
        public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(int), typeof(RoundedBoxView), 0);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedBoxView), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(float), typeof(RoundedBoxView), 0f);
        public static readonly BindableProperty HasTopProperty = BindableProperty.Create(nameof(HasTop), typeof(bool), typeof(RoundedBoxView), false);

        public Color TabColor
        {
            get => (Color)GetValue(TabColorProperty);
            set => SetValue(TabColorProperty, value);
        }

        public int Radius
        {
            get => (int)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public float BorderWidth
        {
            get => (float)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        /// <summary>
        /// True for the first tab of a form: its sides run up to the top.
        /// </summary>
        public bool HasTop
        {
            get => (bool)GetValue(HasTopProperty);
            set => SetValue(HasTopProperty, value);
        }
    }
}
