/*
 * A Frame card that re-raises its XAML tap handler's calls as its own Tapped event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// ReSharper disable InconsistentNaming

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttestationCard : Frame
    {
        public event EventHandler Tapped;
        
        public AttestationCard()
        {
            InitializeComponent();
        }
        
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The handler's sender is passed through, not replaced with this card, and the null
            // check makes a tap with no subscribers do nothing.
            Tapped?.Invoke(sender, e);
        }
    }
}
