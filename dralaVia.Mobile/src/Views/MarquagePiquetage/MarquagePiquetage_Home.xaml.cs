/*
 * Hosts the home page listing the marquage/piquetage cards of one affaire, and routes each tap to
 * a visualisation, cancel-deletion, type-choice or reference page. The constructor stores the
 * affaire and the caller's write rights, and reads the validation right once from settings.
 * OnAppearing takes the view model from BindingContext and initializes it; the handlers later rely
 * on that view model. Every handler shares the TapLock flag, which drops taps that arrive while a
 * previous navigation is still running.
 */
using belvaRix.Contracts.Enum.MarquagePiquetage;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.Documents;
using dralaVia.Mobile.Views.Utils;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_Home : ContentPageBase
    {
        #region Fields
        private readonly int _affaireId;
        private readonly string _numeroAffaire;
        /// <summary>
        /// Set only in OnAppearing, so the handlers need the page to have appeared first.
        /// </summary>
        private MarquagePiquetageHomeViewModel _vm;
        /// <summary>
        /// Write rights per type, as given by the caller; passed to the view model's Initialize and
        /// forwarded to some reference pages.
        /// </summary>
        private readonly Dictionary<TypeMarquagePiquetage, bool> _canWrite;
        /// <summary>
        /// Captured once at construction, so a later change to the setting does not reach an open
        /// page.
        /// </summary>
        private readonly bool _canValid;
        private Settings _settings;
        private bool _tapLock;
        #endregion
        #region Proprietes
        /// <summary>
        /// Lazily takes Settings.Current on first use and keeps it.
        /// </summary>
        private Settings Settings => _settings ??= Settings.Current;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Raises PropertyChanged only on a real change, so repeated resets stay silent.
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
        #endregion
        public MarquagePiquetage_Home(int affaireId, string numeroAffaire, Dictionary<TypeMarquagePiquetage, bool> canWrite)
        {
            _affaireId = affaireId;
            _numeroAffaire = numeroAffaire;
            _canWrite = canWrite;
            _canValid = Settings.CanValidateMp;
            
            InitializeComponent();

            Title.Text = $"Affaire {numeroAffaire}";
        }

        #region Lifecycle
        protected override async void OnAppearing()
        {
            // BindingContext must already be a MarquagePiquetageHomeViewModel; any other type
            // makes this cast throw.
            _vm = (MarquagePiquetageHomeViewModel) BindingContext;
            // The view model is initialized before base.OnAppearing runs.
            await _vm.Initialize(_affaireId, _canWrite);
            base.OnAppearing();
        }
        #endregion
        
        #region Events & Navigation
        private async void MarquagePiquetageCardView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            try
            {
                // The tapped view's BindingContext is the card's own view model.
                var data = (MarquagePiquetageCardViewModel)((VisualElement)sender).BindingContext;
                // Example: a card EnAttente opened by a user with _canValid false goes to
                // read-only visualisation; the same card with _canValid true falls through to the
                // deletion check and then the reference page.
                if (data.TypeStatutEnum == (int)TypeStatusMarquagePiquetageEnum.Valide || (data.TypeStatutEnum == (int)TypeStatusMarquagePiquetageEnum.EnAttente && _canValid == false))
                    await Navigation.PushAsync(new MarquagePiquetageVisualisation(data.Id));
                else if (data.MarquagePiquetage.SyncStatus == SyncStatus.DeletedRequest)
                    await Navigation.PushAsync(new MarquagePiquetage_CancelDeletionView(data.Id));
                else
                    await Navigation.PushAsync(new MarquagePiquetage_ReferenceGU(_affaireId, _numeroAffaire, data.Id, _canValid, _vm.CanWrite, false, false));
            }
            catch (NullReferenceException exception)
            {
                // Only NullReferenceException is caught, and it is reported to App Center; the
                // lock is then released below.
                Crashes.TrackError(exception);
            }
            // Released after the navigation completes, so the card list accepts taps again.
            TapLock = false;
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            
            await NavigateToForm();
            TapLock = false;
        }
        
        private async Task NavigateToForm()
        {
            // Case the user have the right to create etude and mp
            if (_vm.CanWrite[TypeMarquagePiquetage.Etude] && _vm.CanWrite[TypeMarquagePiquetage.Travaux])
            {
                // With both rights the user first picks the type; no id is passed, so a new item
                // is created.
                await Navigation.PushAsync(new MarquagePiquetage_TypeMP(_vm, _affaireId, _numeroAffaire, null, _canValid));
            }
            // Case the user can create Etude but not MP
            else if (_vm.CanWrite[TypeMarquagePiquetage.Etude] && !_vm.CanWrite[TypeMarquagePiquetage.Travaux])
            {
                // Etude-only rights skip the type choice; the first trailing flag is true here and
                // false in the Travaux-only branch.
                await Navigation.PushAsync(new MarquagePiquetage_ReferenceGU( _affaireId, _numeroAffaire, null, _canValid, _canWrite, true, false));
            }
            // Case the user can create MP but not Etude
            else if (!_vm.CanWrite[TypeMarquagePiquetage.Etude] && _vm.CanWrite[TypeMarquagePiquetage.Travaux])
            {
               await Navigation.PushAsync(new MarquagePiquetage_ReferenceGU( _affaireId, _numeroAffaire, null, _canValid, _canWrite, false, false));
            }
            // Case the user have no right to create etude and mp
            else
            {
                // Without either right nothing is pushed; the view model's message box shows the
                // refusal.
                _vm.MessageBox.SetMessage(MessageType.Danger, "Vous n'avez pas les droits pour effectuer cette action", false);
                _vm.MessageBox.Visible = true;
            }
        }
        private async void AttestationMarquagePiquetage_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            // Opens the affaire's document list with the fixed section arguments 5 and 88.
            await Navigation.PushAsync(new DocumentListBySectionView(_affaireId, 5, 88));
            TapLock = false;
        }

        private async void RefreshButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            // Reloads the view model's data behind the same tap lock.
            await _vm.Refresh();
            TapLock = false;
        }
        #endregion
    }
}
