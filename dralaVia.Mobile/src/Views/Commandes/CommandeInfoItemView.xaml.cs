/*
 * Shows one order's basic info as a Grid row, tints its status label according to the order's
 * status whenever the binding context changes, and re-raises taps with that order attached. The
 * binding handler stores the bound object so the tap handler can pass it on, so a tap before any
 * matching binding sends null.
 */
using System;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Commandes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommandeInfoItemView : Grid
    {
        /// <summary>
        /// Raised on tap with the last bound order as its argument; the sender is the gesture
        /// source, not this view.
        /// </summary>
        public event EventHandler<CommandeBasicInfo> Tapped;
        
        /// <summary>
        /// Kept from the last non-null binding; a later null or differently typed context leaves
        /// the old value in place.
        /// </summary>
        private CommandeBasicInfo _commandeBasicInfo;
        
        public CommandeInfoItemView()
        {
            InitializeComponent();
        }
        
        protected override void OnBindingContextChanged()
        {
            var commandeBasicInfo = BindingContext as CommandeBasicInfo;

            if (commandeBasicInfo != null)
            {
                _commandeBasicInfo = commandeBasicInfo;

                // Colours change only for the listed statuses; EnCours and unlisted values keep
                // whatever the label already had, possibly from an earlier binding.
                switch (commandeBasicInfo.TypeStatutAffaireCommande)
                {
                    case TypeStatutAffaireCommandeEnum.EnCours:
                        break;

                    case TypeStatutAffaireCommandeEnum.AttenteValidation:
                        StatusLabel.TextColor = ThemeColors.MaterialRed900;
                        StatusLabel.BackgroundColor = ThemeColors.MaterialRed050;
                        break;

                    case TypeStatutAffaireCommandeEnum.Validee:
                        StatusLabel.TextColor = ThemeColors.MaterialGreen900;
                        StatusLabel.BackgroundColor = ThemeColors.MaterialGreen100;
                        break;

                    case TypeStatutAffaireCommandeEnum.AttenteValidationInterne:
                    case TypeStatutAffaireCommandeEnum.ADevis:
                    case TypeStatutAffaireCommandeEnum.Refuse:
                    case TypeStatutAffaireCommandeEnum.Inconnu:
                        StatusLabel.TextColor = ThemeColors.MaterialGrey900;
                        StatusLabel.BackgroundColor = ThemeColors.MaterialGrey050;
                        break;

                    default:
                        break;
                }
            }

            base.OnBindingContextChanged();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The null-conditional call means a tap with no subscribers does nothing.
            Tapped?.Invoke(sender, _commandeBasicInfo);
        }
    }
}
