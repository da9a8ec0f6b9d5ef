/*
 * Styles a card for a branchement from its bound AffaireJalonsViewModel and relays its
 * interactions outward. When the binding context becomes that view model, the card's background
 * colour is chosen from its Status and the model is passed to InnerCard. HideMapPin is mirrored
 * onto InnerCard. Tap, open-map and open-direction events are re-raised to this view's subscribers
 * with the original sender and arguments.
 */
using System;
using belvaRix.Contracts.Enum.Branchement;
using dralaVia.Mobile.ViewModels.Affaires;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    /// <summary>
    /// Vue affichant les détails d'un branchement sur une carte.
    /// Un clic sur le <see cref="TapGestureRecognizer"/> déclenche l'événement <see cref="Tapped"/>.
    /// Assurez-vous d' "assigner" un <see cref="AffaireJalonsViewModel"/>
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireBranchementCardView
    {
        public AffaireBranchementCardView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // Any other binding context, including null, skips both the colour change and the
            // InnerCard update, but the base call below still runs.
            if (BindingContext is AffaireJalonsViewModel branchementJalon)
            {
                switch (branchementJalon.Status)
                {
                    case BranchementStatus.Ok:
                        // Ok status is light grey-blue on iOS and plain white on other platforms.
                        BackgroundColor = Device.RuntimePlatform == Device.iOS ? Color.FromHex("#F6F7FB") : Color.White;
                        break;
                    case BranchementStatus.Calcule:
                        BackgroundColor = Color.FromHex("#fff3e0");
                        break;
                    case BranchementStatus.StepVert:
                        BackgroundColor = Color.FromHex("#e8f5e9");
                        break;
                    default:
                        // Any status other than these three throws, so a new BranchementStatus
                        // member needs its own case here.
                        throw new ArgumentOutOfRangeException();
                }

                InnerCard.Update(branchementJalon);
            }

            base.OnBindingContextChanged();
        }
        
        private bool _hideMapPin;

        public bool HideMapPin
        {
            get => _hideMapPin;
            set
            {
                // Setting the same value returns early, so no PropertyChanged is raised and
                // InnerCard is left untouched.
                if (_hideMapPin == value) return;

                _hideMapPin = value;
                OnPropertyChanged(nameof(HideMapPin));
                InnerCard.HideMapPin = value;
            }
        }

        #region OnTappedGestures

        public event EventHandler Tapped;

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Subscribers receive the recognizer's sender, not this card.
            Tapped?.Invoke(sender, e);
        }

        public event EventHandler<AffaireJalonsViewModel> ClickOpenMap;

        private void InnerCard_OnClickOpenMap(object sender, AffaireJalonsViewModel e)
        {
            // The inner card's sender and view model are forwarded unchanged.
            ClickOpenMap?.Invoke(sender ,e);
        }

        public event EventHandler<AffaireJalonsViewModel> ClickOpenDirection;

        private void InnerCard_OnClickOpenDirection(object sender, AffaireJalonsViewModel e)
        {
            ClickOpenDirection?.Invoke(sender, e);
        }

        #endregion
    }
}
