/*
 * Loads the card's XAML layout and re-raises its tap gesture as a public Tapped event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.RelevesContradictoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelevesContradictoiresCardView
    {
        public event EventHandler Tapped;

        public RelevesContradictoiresCardView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Passes the recognizer's sender on unchanged, not this card; the null check skips the
            // call when nobody has subscribed.
            Tapped?.Invoke(sender, e);
        }
    }
}
