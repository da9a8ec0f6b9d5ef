/*
 * Shows the counting sheets of one affaire and lets the user open, create and submit them. The
 * constructor stores the affaire parameters. OnAppearing takes the page's BindingContext as the
 * home view model, initializes it with those parameters and fills the two title labels. Every tap
 * path goes through the TapLock flag, directly or via NavigateToForm, so a second tap is ignored
 * while one is still running. NavigateToForm builds a FicheComptageViewModel and pushes either the
 * general-info page or the task-selection page, depending on the status of the loaded sheet.
 */
using System;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.Views.Documents;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageHome : ContentPageBase
    {
        /// <summary>
        /// Kept from the constructor, used by OnAppearing and passed again to each
        /// FicheComptageViewModel built in NavigateToForm.
        /// </summary>
        private readonly int _affaireId;
        private readonly string _numeroAffaire;
        private readonly int _fkIdPlaqueSolrenor;
        private readonly TypeUtilisationEnum _typeUtilisation;

        private bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            // Raises the property change only when the value actually flips, so bindings see each
            // lock and each release once.
            protected set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Assigned in OnAppearing; every handler dereferences it, so they rely on the page having
        /// appeared first.
        /// </summary>
        private FicheComptageHomeViewModel _vm;

        public FicheComptageHome(int affaireId, string numeroAffaire, int fkIdPlaque, TypeUtilisationEnum typeUtilisation)
        {
            _affaireId = affaireId;
            _numeroAffaire = numeroAffaire;
            _fkIdPlaqueSolrenor = fkIdPlaque;
            _typeUtilisation = typeUtilisation;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // The cast throws unless the BindingContext is already a FicheComptageHomeViewModel.
            _vm = (FicheComptageHomeViewModel)BindingContext;

            await _vm.Initialize(_affaireId, _numeroAffaire, _fkIdPlaqueSolrenor, _typeUtilisation);
            // TitleFc and TitleAffaire are read only after Initialize has completed, and
            // base.OnAppearing runs after that await.
            Title.Text = $"Fiches {_vm.TitleFc}";
            SubTitle.Text = _vm.TitleAffaire;
            
            base.OnAppearing();
        }

        private async void FicheComptageCardView_OnTapped(object sender, EventArgs e)
        {
            // Rights are checked here only for existing cards; the create button goes straight to
            // NavigateToForm.
            if (!_vm.CanCreateOrEditFicheComptage)
            {
                _vm.MessageBox.SetMessage(MessageType.Danger, "Droits insuffisants ou référentiel obsolète pour modifier cette fiche.", false);
                _vm.MessageBox.Visible = true;
                return;
            }

            await NavigateToForm(sender);
        }

        private async void CreateFC_OnTapped(object sender, EventArgs e)
        {
            await NavigateToForm(sender);
            _vm.IsFirstLoading = true;
        }

        private async Task NavigateToForm(object sender)
        {
            if (TapLock) return;
            TapLock = true;

            // The animation is started without awaiting it, so it runs while the sheet is being
            // initialized.
            Task animation = AnimationHelper.TapButtonAnimation(sender);

            int? fcId = null;
            // A card sender supplies the sheet id to edit; any other sender, such as the create
            // button, leaves fcId null.
            if (sender is VisualElement element && element.BindingContext is FicheComptageCardViewModel fcCardViewModel)
            {
                fcId = fcCardViewModel.Id;
                // This early check uses the card's own status, so a sheet that is sent or awaiting
                // rectification is refused before any initialization, and the lock is released.
                if (fcCardViewModel.TypeStatutEnum == TypeStatutFicheComptage.Envoye
                    || fcCardViewModel.TypeStatutEnum == TypeStatutFicheComptage.ARectifier)
                {
                    await DisplayAlert($"Fiche comptage déjà {fcCardViewModel.StatusLibelle}",
                        "Vous ne pouvez plus éditer cette fiche comptage", "Fermer");

                    TapLock = false;

                    return;
                }
            }

            FicheComptageViewModel fcViewModel = new FicheComptageViewModel(fcId);
            
            await fcViewModel.Initialize(_affaireId, _numeroAffaire, _fkIdPlaqueSolrenor, _typeUtilisation, _vm.TitleFc, _vm.TitleAffaire, _vm.NumPdlFcList);

            bool hasError = false;
            string msg = string.Empty;

            // This second check uses the status loaded by Initialize, which can differ from the
            // card. For example, a card shown as EnCours whose loaded sheet is Envoye gets the
            // refresh message instead of navigation.
            if (fcViewModel.FicheComptage != null)
            {
				await animation;

				switch ((TypeStatutFicheComptage) fcViewModel.FicheComptage.TypeStatutEnum)
                {
                    case TypeStatutFicheComptage.EnCours:
		                await Navigation.PushAsync(new FicheComptageInfosGe(fcViewModel));
						break;
                    case TypeStatutFicheComptage.Complete:
                        await Navigation.PushAsync(new FicheComptageSelectionTaches(fcViewModel));
						break;
                    case TypeStatutFicheComptage.Envoye:
                    case TypeStatutFicheComptage.ARectifier:
                        hasError = true;
                        msg = "Fiche comptage déjà soumise, veuillez rafraîchir la liste.";
                        break;
                    default:
                        hasError = true;
                        msg = "Le statut de la fiche ne permet pas son édition.";
                        break;
                }
			}
            else
            {
                hasError = true;
                msg = "Impossible d'initialiser la fiche comptage.";
            }

            // Failures are shown in the home view model's message box, and IsFirstLoading is set
            // only when navigation happened.
            if (hasError)
            {
                _vm.MessageBox.SetMessage(MessageType.Danger, msg, false);
                _vm.MessageBox.Visible = true;
            }

            if (!hasError)
            {
                _vm.IsFirstLoading = true;
            }

            // Released after PushAsync returns, so taps on this page are blocked until the push
            // completes.
            TapLock = false;
        }

        private async void FicheComptageCardView_OnSubmitted(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;

            await AnimationHelper.TapButtonAnimation(sender);

            // Cancelling the confirmation releases the lock, and nothing is submitted.
            bool choice = await DisplayAlert("Confirmation", "Vous êtes sur le point de transmettre cette fiche comptage. " +
                                                             "Elle ne sera plus modifiable mais vous pourrez y accéder en lecture seule via le bouton \"Accéder aux PDF des fiches soumises\". " +
                                                             "Voulez-vous continuer ?", "Confirmer", "Annuler");
            if (!choice)
            {
                TapLock = false;
                return;
            }

            if (sender is VisualElement element && element.BindingContext is FicheComptageCardViewModel card)
            {
                // The plaque id is taken from the home view model here rather than from the
                // constructor field.
                await _vm.SubmitFc(card.Id, card.TypeStatutEnum, card.SyncStatus, _vm.FkIdPlaqueSolrenor);

                // If SubmitFc left a message, the lock is held for another 2.5 seconds, so taps
                // stay blocked while that message is shown.
                if (!string.IsNullOrEmpty(_vm.MessageBox.Message))
                    await Task.Delay(2500);
            }
            else
            {
                // The lock is released without any submission.
                _vm.MessageBox.SetMessage(MessageType.Danger, "Erreur indéterminée, impossible de soumettre la fiche.", false);
                TapLock = false;
                return;
            }

            TapLock = false;
        }

        private async void NavigateToPjButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;

            // The folder name comes from the display name of the submitted-sheets document type,
            // mapped to its group name.
            string folderName = Dictionnaries.GroupeNameFromTypeCodeDoc(
                EnumHelper.GetEnumDisplayName(TypeCodeDocumentOgedEnum.FichesComptageEtPhotosSoumises));

            await Navigation.PushAsync(new DocumentListBySectionView(_affaireId, folderName));

            _vm.IsFirstLoading = true;

            TapLock = false;
        }
    }
}
