using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    public enum ShapeType
    {
        Box,
        Circle,
        /// <summary>
        /// A ring filled up to IndicatorPercentage (a gauge).
        /// </summary>
        CircleIndicator
    }

    /// <summary>
    /// A drawn shape (drawn by the Android ShapeRenderer): a box or circle of Color outlined with
    /// StrokeColor, or a gauge ring filled to IndicatorPercentage.
    /// </summary>
    public class ShapeView : BoxView
    {
        public static readonly BindableProperty ShapeTypeProperty = BindableProperty.Create(nameof(ShapeType), typeof(ShapeType), typeof(ShapeView), ShapeType.Box);
        public static readonly new BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ShapeView), Color.Default);
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(ShapeView), Color.Default);
        public static readonly BindableProperty StrokeWidthProperty = BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(ShapeView), 1f);
        public static readonly BindableProperty IndicatorPercentageProperty = BindableProperty.Create(nameof(IndicatorPercentage), typeof(float), typeof(ShapeView), 0f);
        public static readonly BindableProperty PercentageThresholdProperty = BindableProperty.Create(nameof(PercentageThreshold), typeof(float), typeof(ShapeView), 0f);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ShapeView), default(Thickness));

        public ShapeType ShapeType
        {
            get => (ShapeType)GetValue(ShapeTypeProperty);
            set => SetValue(ShapeTypeProperty, value);
        }

        public new Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public float StrokeWidth
        {
            get => (float)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }

        /// <summary>
        /// 0 to 100: how much of the gauge ring is filled.
        /// </summary>
        public float IndicatorPercentage
        {
            get => (float)GetValue(IndicatorPercentageProperty);
            set => SetValue(IndicatorPercentageProperty, value);
        }

        public float PercentageThreshold
        {
            get => (float)GetValue(PercentageThresholdProperty);
            set => SetValue(PercentageThresholdProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }
    }
}
