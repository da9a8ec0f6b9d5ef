/*
 * Code-behind for a storage settings page that connects XAML buttons and gestures to a
 * StorageViewModel taken from the page's BindingContext. While the page is shown, it listens to
 * the view model's PropertyChanged and copies ShowMessage, FilterEnabled and SortEnabled onto the
 * overlay and the filter and sort button colours. The view opens the filter and order panels
 * itself, while cancel, reset and validate call the view model and then close every panel through
 * HideAllPanels. Destructive actions ask for confirmation with DisplayAlert and await the
 * view-model call only when the user picks Ok.
 */
using System;
using System.ComponentModel;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.ViewModels.Parameters;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StorageView : ContentPage
    {
        private readonly StorageViewModel _storageViewModel;
        /// <summary>
        /// Counts taps on the hidden crash gesture and is set back to 0 each time the page appears.
        /// </summary>
        private int TappedCount = 0;

        private const int NbTapForcrash = 10;

        public StorageView()
        {
            InitializeComponent();
            // The cast needs the XAML to set BindingContext to a StorageViewModel: any other type
            // throws InvalidCastException, and a null BindingContext leaves the field null.
            _storageViewModel = (StorageViewModel) BindingContext;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is attached before Initialize, so changes raised during initialization
            // already reach the overlay and buttons. OnDisappearing removes it, so repeated
            // appearances never stack duplicate handlers.
            _storageViewModel.PropertyChanged += StorageViewModelOnPropertyChanged;
            _storageViewModel.Initialize();
            TappedCount = 0;
        }

        protected override void OnDisappearing()
        {
            _storageViewModel.PropertyChanged -= StorageViewModelOnPropertyChanged;
            base.OnDisappearing();
        }

        private void StorageViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each branch matches one property name, and names the page does not track fall
            // through with no effect. Button colours switch between VALNODEXPrimaryBleu when the
            // feature is enabled and MaterialGrey500 when it is not.
            if (e.PropertyName == nameof(_storageViewModel.ShowMessage))
            {
                Overlay.IsVisible = _storageViewModel.ShowMessage;
            }

            if (e.PropertyName == nameof(_storageViewModel.FilterEnabled))
            {
                FilterButton.TextColor = _storageViewModel.FilterEnabled ? ThemeColors.VALNODEXPrimaryBleu : ThemeColors.MaterialGrey500;
            }

            if (e.PropertyName == nameof(_storageViewModel.SortEnabled))
            {
                SortButton.TextColor = _storageViewModel.SortEnabled ? ThemeColors.VALNODEXPrimaryBleu : ThemeColors.MaterialGrey500;
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Tapping the background goes through the same WorkInProgress guard as the panel
            // buttons, so it cannot close panels while work is running.
            HideAllPanels();
        }

        private async void DeleteDocumentsButton_OnClicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Supprimer les documents", "Vous allez effacer tous les documents téléchargés sur votre appareil. " +
                                                                       "Les données et fichiers (pièces jointes, …) ne seront pas supprimés.\nÊtes-vous sûr(e)?", "Ok", "Annuler");
            if (answer)
            {
               await _storageViewModel.DeleteDocuments();
            }
        }

        private async void DeleteAllButton_OnClicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Tout effacer", "Vous allez effacer toutes les informations enregistrées par e-Plans sur votre appareil.\nÊtes-vous sûr(e)?", "Ok", "Annuler");
            if (answer)
            {
               await _storageViewModel.DeleteAll();
            }
        }

        private void CancelOrderingButton_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.CancelOrdering();
            HideAllPanels();
        }

        private void ShowOrderingPanelButton_OnClicked(object sender, EventArgs e)
        {
            // Opening a panel calls nothing on the view model. Changes made in the panel are
            // applied or dropped only by the validate, reset or cancel handlers.
            Overlay.IsVisible = true;
            OverlayFrame.IsVisible = true;
            OrderPanel.IsVisible = true;
        }

        private void ResetOrderingButton_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.ResetOrdering();
            HideAllPanels();
        }

        private void ValidateOrderingButton_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.ValidateOrdering();
            HideAllPanels();
        }

        private void CancelFilteringButton_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.CancelFiltering();
            HideAllPanels();
        }

        private void ShowFilteringPanelButton_OnClicked(object sender, EventArgs e)
        {
            Overlay.IsVisible = true;
            OverlayFrame.IsVisible = true;
            FilterPanel.IsVisible = true;
        }

        private void ResetFilteringButton_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.ResetFiltering();
            HideAllPanels();
        }

        private void ValidateFilteringButton_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.ValidateFiltering();
            HideAllPanels();
        }

        private void HideAllPanels()
        {
            // While WorkInProgress is true, the method returns before hiding anything, so the
            // overlay and panels stay visible until a later call made after the work ends.
            if (_storageViewModel.WorkInProgress) return;

            Overlay.IsVisible = false;
            OverlayFrame.IsVisible = false;
            FilterPanel.IsVisible = false;
            OrderPanel.IsVisible = false;
            LegendPanel.IsVisible = false;
            // Clearing ShowMessage also hides Overlay again through
            // StorageViewModelOnPropertyChanged when the view model raises the change.
            _storageViewModel.ShowMessage = false;
        }

        private async void OnDelete(object sender, EventArgs e)
        {
            // The context MenuItem's CommandParameter must be an AffaireManageSizeItem. Any other
            // type throws InvalidCastException before the view model is called.
            var item = (AffaireManageSizeItem) ((MenuItem) sender).CommandParameter;
            await _storageViewModel.RemoveAffaireItem(item);
        }

        private void HideSelectionActionBar_OnClicked(object sender, EventArgs e)
        {
            _storageViewModel.ShowSelectedAction = false;
        }

        private async void DeleteSelectionButton_OnClicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Supprimer", "Les documents vont être supprimés de votre appareil et leur synchronisation arrêtée. Les données et pièces jointes ne sont pas concernées.", "Ok", "Annuler");
            if (answer)
            {
                await _storageViewModel.DeleteSelection();
            }
        }

        private void DownloadSelectionButton_OnClicked(object sender, EventArgs e)
        {
            // Unlike the delete actions, this one shows no confirmation and does not await the
            // view model.
            _storageViewModel.DownloadSelection();
        }

        private async void ForgetSelectionButton_OnClicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("", "Effacer toutes les données des affaires sélectionnées.", "Ok", "Annuler");
            if (answer)
            {
                await _storageViewModel.StopSyncSelection();
            }
        }

        private void CrashHockeyApp_OnTapped(object sender, EventArgs e)
        {
            TappedCount++;
            // The test is for equality, so taps one to nine do nothing and the tenth throws. The
            // count starts again from zero only when OnAppearing runs.
            if (TappedCount == NbTapForcrash)
            {
                throw new Exception("Crash pour HockeyApp");
            }
        }
    }
}
