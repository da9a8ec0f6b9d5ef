/*
 * Grid card for an affaire bound to an AffairePartialViewModel. Each time the binding context
 * changes, it picks the type tag icon from the affaire's dossier type. FullInfo and HideMapPin are
 * switches that change the label wrapping and the GPS child's visibility. Map and direction clicks
 * from the GPS child are passed on to this card's own events, carrying the inner IAffairePartial
 * instead of the view model.
 */
using System;
using belvaRix.Contracts.Interfaces;
using belvaRix.Models;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Affaires;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireReseauCardStrippedView : Grid, IFlowControl
    {
        #region Events
        /// <summary>
        /// Raised with the GPS child's sender and the bound affaire model, so listeners never see
        /// the view model.
        /// </summary>
        public event EventHandler<IAffairePartial> ClickOpenMap;
        public event EventHandler<IAffairePartial> ClickOpenDirection;
        #endregion

        #region Properties
        private bool _fullInfo;
        private bool _hideMapPin;
        private bool isLocked;

        /// <summary>
        /// The setter is protected, so only this class or subclasses can lock. PropertyChanged
        /// fires only on a real change.
        /// </summary>
        public bool TapLock
        {
            get => isLocked;
            protected set
            {
                if (isLocked == value) return;
                isLocked = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region Ctor
        public AffaireReseauCardStrippedView()
        {
            InitializeComponent();
        }
        #endregion

        #region Override
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context, including null, leaves the tag icon as it was.
            if (!(BindingContext is AffairePartialViewModel context)) return;

            TypeDossierEnum typeDossierEnum;

            // The success result of the conversion is ignored; the switch runs on whatever value
            // comes out.
            context.AffairePartial.TypeDossier.TryConvertToEnum(out typeDossierEnum);

            // Affichage de l'icone correspondante au type de l'affaire
            switch (typeDossierEnum)
            {
                case TypeDossierEnum.Reseau:
                    TypeDossierTag.Icon = CustomElements.IcoEnum.Network;
                    break;

                case TypeDossierEnum.RaccordementClient:
                case TypeDossierEnum.RaccordementOperateur:
                    TypeDossierTag.Icon = CustomElements.IcoEnum.Plug;
                    break;

                case TypeDossierEnum.AccesReseau:
                case TypeDossierEnum.ModificationReseau:
                case TypeDossierEnum.SuppressionReseau:
                case TypeDossierEnum.Mzo:
                case TypeDossierEnum.Pda:
                    TypeDossierTag.Icon = CustomElements.IcoEnum.None;
                    break;

                // Dt keeps whatever icon the tag already has.
                case TypeDossierEnum.Dt:
                    break;
                default:
                    // A type with no case above throws, with the enum value's name as the message.
                    throw new NotImplementedException(typeDossierEnum.ToString());
            }
        }

        #endregion

        #region Test

        public bool FullInfo
        {
            get => _fullInfo;
            set
            {
                if (_fullInfo == value) return;
                _fullInfo = value;
                OnPropertyChanged();
                SetInfo(value);
            }
        }

        private void SetInfo(bool fullInfo)
        {
            // Only true changes the label; false keeps its current break mode.
            if (fullInfo)
            {
                LibelleLabel.LineBreakMode = LineBreakMode.WordWrap;
            }
        }

        public bool HideMapPin
        {
            get => _hideMapPin;
            set
            {
                if (_hideMapPin == value) return;
                // The GPS child is hidden when the pin is hidden, and visibility is set before the
                // stored value changes.
                CardGps.IsVisible = !value;
                _hideMapPin = value;
                OnPropertyChanged();
            }
        }

        #endregion


        #region Event Handler

        private void CardGps_OnClickOpenMap(object sender, AffairePartialViewModel e)
        {
            // Unwraps the view model so subscribers get the model; nothing happens when no handler
            // is attached.
            ClickOpenMap?.Invoke(sender, e.AffairePartial);
        }

        private void CardGps_OnClickOpenDirection(object sender, AffairePartialViewModel e)
        {
            ClickOpenDirection?.Invoke(sender, e.AffairePartial);
        }


        #endregion
    }
}
