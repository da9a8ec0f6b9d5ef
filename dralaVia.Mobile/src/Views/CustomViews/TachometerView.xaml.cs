/*
 * Shows a percentage as a circular gauge with a rounded percentage label and an optional caption.
 * Three bindable properties hold the inputs, and OnPropertyChanged switches on their names to push
 * each value into the named child elements from the XAML. Bound updates go through SetValue rather
 * than the CLR setters, so they still reach the children through this switch. Two plain properties
 * size the circle and its label directly. The gauge stroke is grey while the value is below a
 * positive threshold and uses the application's green resource otherwise.
 */
using System;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TachometerView : Grid
    {
        /// <summary>
        /// Defaults to -1 until a value is supplied.
        /// </summary>
        public static readonly BindableProperty PercentageProperty = BindableProperty.Create(nameof(Percentage), typeof(float), typeof(TachometerView), -1f, BindingMode.OneWay);
        /// <summary>
        /// The default of 0 turns the threshold off, so the stroke stays green.
        /// </summary>
        public static readonly BindableProperty PercentageThresholdProperty = BindableProperty.Create(nameof(PercentageThreshold), typeof(float), typeof(TachometerView), 0f, BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TachometerView), null, BindingMode.OneWay);

        private int _tachometerHeight;
        private double _percentageTextSize;

        public TachometerView()
        {
            // Creates the named children (CircleIndicator, TextIndicator, TextLabel) that every
            // property handler writes to, so it must run before any property changes.
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            switch (propertyName)
            {
                case nameof(Percentage):
                    CircleIndicator.IndicatorPercentage = Percentage;
                    SetStrokeColor();
                    // The "0" format rounds to a whole number, so 72.6 is shown as "73%".
                    TextIndicator.Text = $"{Percentage:0}%";
                    break;
                case nameof(PercentageThreshold):
                    // SetStrokeColor reads the threshold from the bindable property, which already
                    // holds the new value here.
                    SetStrokeColor();
                    CircleIndicator.PercentageThreshold = PercentageThreshold;
                    break;
                case nameof(Text):
                    TextLabel.Text = Text;
                    // Hides the caption when the text is null or empty.
                    TextLabel.IsVisible = !string.IsNullOrEmpty(Text);
                    break;
            }

            base.OnPropertyChanged(propertyName);
        }

        public float Percentage
        {
            get => (float)GetValue(PercentageProperty);
            set
            {
                // Returning on an equal value keeps the child updates from running again.
                if (Percentage == value)
                {
                    return;
                }

                SetValue(PercentageProperty, value);
                OnPropertyChanged();
            }
        }

        public float PercentageThreshold
        {
            get => (float)GetValue(PercentageThresholdProperty);
            set
            {
                if (PercentageThreshold == value)
                {
                    return;
                }

                SetValue(PercentageThresholdProperty, value);
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not bindable: the value lives in a field and is applied straight to the first grid row
        /// and the indicator.
        /// </summary>
        public int TachometerHeight
        {
            get => _tachometerHeight;
            set
            {
                if (_tachometerHeight == value)
                {
                    return;
                }

                FirstRowDefinition.Height = new GridLength(value);
                // Width and height get the same value, so the indicator always has a square area.
                CircleIndicator.HeightRequest = value;
                CircleIndicator.WidthRequest = value;
                _tachometerHeight = value;
                OnPropertyChanged();
            }
        }

        public double PercentageTextSize
        {
            get => _percentageTextSize;
            set
            {
                if (_percentageTextSize == value)
                {
                    return;
                }

                TextIndicator.FontSize = value;
                _percentageTextSize = value;
                OnPropertyChanged();
            }
        }

        private void SetStrokeColor()
        {
            // With a threshold of 50, a value of 30 gives grey and a value of 60 gives green; with
            // a threshold of 0, any value gives green.
            if (PercentageThreshold > 0f && Percentage < PercentageThreshold)
            {
                CircleIndicator.StrokeColor = ThemeColors.MaterialGrey500;
            }
            else
            {
                // The application resources must hold a Color under this key, or the lookup and
                // cast fail.
                CircleIndicator.StrokeColor = (Color)Application.Current.Resources["GreenSolrenor"];
            }
        }
    }
}
