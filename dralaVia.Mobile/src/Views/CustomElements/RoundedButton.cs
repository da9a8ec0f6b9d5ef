using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// Where a button stands in a row of buttons: its outer corners are the rounded ones.
    /// </summary>
    public enum RoundedPosition
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// A tab button of a tabbed page (its look comes from the TabbedButtonActive/Inactive styles),
    /// rounded according to its Position in the row.
    /// </summary>
    public class RoundedButton : Button
    {
        private const int Radius = 20;

        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(RoundedPosition), typeof(RoundedButton), RoundedPosition.Center,
            propertyChanged: (b, o, n) => ((RoundedButton)b).UpdateCorners());

        public RoundedButton()
        {
            UpdateCorners();
        }

        public RoundedPosition Position
        {
            get => (RoundedPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        /// <summary>
        /// Forms buttons round all their corners or none: a button at either end of the row is
        /// left square, the middle one rounded.
        /// </summary>
        private void UpdateCorners()
        {
            CornerRadius = Position == RoundedPosition.Center ? Radius : 0;
        }
    }
}
