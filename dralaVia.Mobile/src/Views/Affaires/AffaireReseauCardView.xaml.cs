/*
 * A tappable card frame that wraps an inner stripped card view, re-raises its tap, open-map and
 * open-direction events to outside subscribers, and pushes its HideMapPin flag down to that inner
 * view.
 */
using System;
using belvaRix.Contracts.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireReseauCardView : Frame
    {
        public event EventHandler Tapped;
        public event EventHandler<IAffairePartial> ClickOpenMap;
        public event EventHandler<IAffairePartial> ClickOpenDirection;

        private bool _hideMapPin;

        public AffaireReseauCardView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            Tapped?.Invoke(sender, e);
        }

        public bool HideMapPin
        {
            get => _hideMapPin;
            set
            {
                // Returning early on an unchanged value skips both the forward to the inner view
                // and a redundant change notification.
                if (_hideMapPin == value)
                    return;
                AffaireCardStrippedView.HideMapPin = value;
                _hideMapPin = value;
                OnPropertyChanged(nameof(HideMapPin));
            }
        }

        private void AffaireCardStrippedView_OnClickOpenMap(object sender, IAffairePartial e)
        {
            // The original sender is passed through rather than this card.
            ClickOpenMap?.Invoke(sender,e);
        }

        private void AffaireCardStrippedView_OnClickOpenDirection(object sender, IAffairePartial e)
        {
            ClickOpenDirection?.Invoke(sender,e);
        }
    }
}
