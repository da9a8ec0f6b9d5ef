namespace dralaVia.Mobile.Views.MarquagePiquetage
{
	using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Autofac;
    using belvaRix.Contracts.Enum.MarquagePiquetage;
    using dralaVia.Mobile.Core.Exceptions;
    using dralaVia.Mobile.Core.Services.Files;
    using dralaVia.Mobile.Extensions;
    using dralaVia.Mobile.ViewModels.MarquagePiquetage;
    using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
    using dralaVia.Mobile.Views.CustomViews;
    using dralaVia.Mobile.Views.Utils;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
	
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_RecaputalifAttestations : ContentPageBase
    {
        private readonly MarquagePiquetageViewModel _vm;

        private bool _tapLock;
        private bool _isCreator;

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private bool IsCreator
        {
            get => _isCreator;
            set
            {
                if (_isCreator == value) return;
                _isCreator = value;
                OnPropertyChanged(nameof(IsCreator));
            }
        }

        /// <summary>
        /// Resolved from the application scope on each access rather than cached.
        /// </summary>
        private MarquagePiquetageFilesService MpFileService => _scope?.Resolve<MarquagePiquetageFilesService>();

        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;

        /// <summary>
        /// One card view model is built per exploitant, keyed by its index in Exploitants, before
        /// BindingContext is set so the card list binds to a filled collection.
        /// </summary>
        public MarquagePiquetage_RecaputalifAttestations(MarquagePiquetageViewModel vm)
        {
            _vm = vm;

            // Préparation des attestations des exploitants
            _vm.ExploitantsAttestations = new List<ExploitantAttestationViewModel>();
            for (var i = 0; i < _vm.MarquagePiquetage.Exploitants.Count; i++)
            {
                _vm.ExploitantsAttestations.Add(new ExploitantAttestationViewModel(i, _vm.MarquagePiquetage.Exploitants[i]));
            }

            BindingContext = vm;

            InitializeComponent();

            IsCreator = _vm.MarquagePiquetage.Creator == Core.Configuration.Settings.Current.UserId;

            // Deletion is offered to the creator of the job or to users allowed to validate; the
            // XAML hides the button by default.
            SupprimerBtn.IsVisible = IsCreator || Core.Configuration.Settings.Current.CanValidateMp;

            // These hand the message box and scroll panel to the base page; they must run after
            // InitializeComponent, which creates the named elements.
            MessageBoxContainer = MessageBox;
            FormPanelContainer = FormPanel;
        }

        /// <summary>
        /// Remote attachments are loaded each time the page appears, before the base OnAppearing
        /// runs.
        /// </summary>
        protected override async void OnAppearing()
        {
            await _vm.LoadRemotePj(MpFileService);

            base.OnAppearing();
        }

        private async void AttestationCard_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;

            var ca = (ExploitantAttestationViewModel) ((AttestationCard)sender).BindingContext;

            await Navigation.PushAsync(new MarquagePiquetage_AttestationFormulaire(ca));

            TapLock = false;
        }

        /// <summary>
        /// Refuses a second tap while a previous handler is still running; the finally block
        /// releases TapLock on every exit path, including the early returns after a cancelled
        /// alert.
        /// </summary>
        private async void Valider_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            try
            {
                TapLock = true;
                // The button animation is started without being awaited so it runs alongside the
                // alert and save; it is awaited only before navigating away.
                var animation = AnimationHelper.TapButtonAnimation(sender);

                // An invalid GU reference does not block the user: accepting the alert saves the
                // attestations locally and opens the reference entry page instead of validating,
                // so validation must be started again from there.
                if (!_vm.IsValidReferenceGU)
                {
                    if (!await DisplayAlert(
                        "Saisie incomplète",
                        $"La référence GU est obligatoire et doit faire entre {14} et {_vm.TailleMaxiReferenceGU} caractères", 
                        "OK", "ANNULER")) return;
                    
                    _vm.SaveAttestation();
                    await animation;
                    await Navigation.PushAsync(new MarquagePiquetage_ReferenceGU(_vm.AffaireId, _vm.NumeroAffaire, _vm.MarquagePiquetage.Id, _vm.CanValidateMP, _vm.CanWrite, false, false));
                    return;
                }

                // Validation needs at least one attachment; the count of zero shows an inline
                // message instead of an alert.
                if (_vm.AttachmentCount == 0)
                {
                    _vm.MessageBox.SetMessage(Models.MessageType.Danger, "Vous devez au moins déposer une pièce jointe", false);
                    _vm.MessageBox.Visible = true;
                    return;
                }
                
                if (!await DisplayAlert("Valider", "Vous allez valider l'attestation de marquage piquetage. Vous ne pourrez plus la modifier",
                    "OK", "ANNULER")) return;

                await Save(MarquagePiquetageAction.BroullonToValidated);
                await animation;
                await PopAllMarquagePiquetage();
            }
            finally
            {
                TapLock = false;
            }
        }

        private async void Refuser_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            try
            {
                TapLock = true;
                await AnimationHelper.TapButtonAnimation(sender);
                if (!await DisplayAlert("Refuser", "Vous allez refuser l'attestation de marquage piquetage. Celle-ci va repasser en brouillon",
                    "OK", "ANNULER")) return;
                await Save(MarquagePiquetageAction.RejectToBrouillon);
                await PopAllMarquagePiquetage();
            }
            finally
            {
                TapLock = false;
            }
        }

        private async void Soumettre_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            // Unlike Valider and Refuser, this handler has no try/finally, so TapLock stays set if
            // Save throws.
            TapLock = true;
            var animation = AnimationHelper.TapButtonAnimation(sender);
            // The draft is always saved first; the validator choice page opens only if the view
            // model then allows a final submission.
            await Save(MarquagePiquetageAction.BrouillonToBrouillon);
            await animation;
            if (_vm.CanSubmitFinal())
                await Navigation.PushAsync(new MarquagePiquetage_ChoixValideur(_vm));
            TapLock = false;
        }

        private async void Brouillon_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            var animation = AnimationHelper.TapButtonAnimation(sender);
            await Save(MarquagePiquetageAction.BrouillonToBrouillon);
            await animation;
            await PopAllMarquagePiquetage();
            TapLock = false;
        }

        /// <summary>
        /// Attestation edits are copied into the view model before the remote save, so the server
        /// receives the current form values.
        /// </summary>
        private Task Save(MarquagePiquetageAction action)
        {
            _vm.SaveAttestation();
            return _vm.Save(action);
        }

        private async void PickPhoto_OnClicked(object sender, EventArgs e)
        {
            await _vm.TakePhoto();
        }

        private async void PickFile_OnClicked(object sender, EventArgs e)
        {
            await _vm.PickFile();
        }

        /// <summary>
        /// No tap lock here; a failed delete leaves the page open.
        /// </summary>
        private async void Supprimer_OnClicked(object sender, EventArgs e)
        {
            _vm.MessageBox.Visible = false;

            if (!await DisplayAlert("Attention!",
                "Êtes-vous sûr de vouloir supprimer cette attestation de marquage piquetage?", "Oui",
                "Annuler")) return;

            var deleted = await _vm.Delete();
            if (!deleted) return;

            await PopAllMarquagePiquetage();
        }

        private void AttachmentOnDeleteEvent(RemoteFileViewModel attachment)
        {
            _vm.RemoveAttachment(attachment);
        }
	}
}
