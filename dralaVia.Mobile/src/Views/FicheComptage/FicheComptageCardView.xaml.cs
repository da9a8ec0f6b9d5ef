/*
 * Card frame whose two private handlers re-raise their calls as the public Tapped and Submitted
 * events, passing the received sender and arguments through unchanged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageCardView : Frame
    {
        public event EventHandler Tapped;
        public event EventHandler Submitted;

        public FicheComptageCardView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // With no subscriber this does nothing; listeners get the handler's sender rather than
            // this card.
            Tapped?.Invoke(sender, e);
        }

        private void FicheComptageCardStrippedView_OnSubmitted(object sender, EventArgs e)
        {
            Submitted?.Invoke(sender, e);
        }
    }
}
