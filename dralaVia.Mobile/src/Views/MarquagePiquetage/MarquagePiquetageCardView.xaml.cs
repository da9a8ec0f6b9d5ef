/*
 * Forwards taps on this Frame-based card, caught by a gesture recognizer wired in its XAML, to
 * subscribers through the public Tapped event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetageCardView : Frame
    {
        public event EventHandler Tapped;

        public MarquagePiquetageCardView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The sender passed on is the gesture recognizer, not the card itself, and nothing is
            // raised when no handler is subscribed.
            Tapped?.Invoke(sender, e);
        }
    }
}
