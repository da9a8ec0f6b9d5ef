/*
 * Code-behind for an affair details view: each tap handler reads the view model from
 * BindingContext, plays a tap animation and pushes a page for the affair, passing its id and
 * related values. Most navigation handlers share TapLock: they return at once while it is set, set
 * it before their awaits and clear it once the push completes, so extra taps during the animation
 * or push are ignored. Handlers cast BindingContext to AffaireDetailsViewModel or to
 * AffaireDetailsReseauViewModel, so the bound object must be usable as whichever type each handler
 * asks for. The download, photo, map and direction handlers skip the lock and hand work to the
 * view model or helpers.
 */
using System;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireReseauDetailsView : ContentView, IFlowControl
    {
        /// <summary>
        /// Backing field for TapLock; true while a navigation handler is between its start and its
        /// completed push.
        /// </summary>
        private bool tapLock;

        public bool TapLock
        {
            get => tapLock;
            // Only the class or derived classes can change the lock; outside code can read and
            // bind to it.
            protected set
            {
                // Skips the change notification when the value is unchanged, so bindings are
                // raised only on real transitions.
                if (tapLock == value)
                    return;
                tapLock = value;
                OnPropertyChanged();
            }
        }

        public AffaireReseauDetailsView()
        {
            InitializeComponent();
        }

        #region Button handlers

        #region Step buttons

        /// <summary>
        /// Opens the marking page with the affair id, number and the view model's CanWrite flag,
        /// which controls writing on that page.
        /// </summary>
        private async void MarquagePiquetageButton_OnTapped(object sender, EventArgs e)
        {
            // A second tap while an earlier push is still awaited returns here without animating
            // or navigating.
            if (TapLock)
                return;
            TapLock = true;
            // Throws InvalidCastException if BindingContext is not an AffaireDetailsViewModel,
            // before any navigation happens.
            var vm = (ViewModels.Affaires.AffaireDetailsViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new MarquagePiquetage.MarquagePiquetage_Home(vm.Affaire.Id, vm.Affaire.NumAffaire, vm.CanWrite));
            TapLock = false;
        }

        private async void AATButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            // Unlike the marking page, write access here comes from the affair's own CanWriteAAT
            // flag.
            await Navigation.PushAsync(new AAT.AAT_Home(vm.Affaire.Id, vm.Affaire.NumAffaire, vm.Affaire.CanWriteAAT, false));
            TapLock = false;
        }

        private async void RCButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new RelevesContradictoires.RelevesContradictoires_Home(vm.Affaire.Id, vm.Affaire.NumAffaire));
            TapLock = false;
        }

        private async void ViewDocumentsButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new Documents.DocumentListView(vm.Affaire.Id, Models.DocumentListTypeEnum.Groupe));
            TapLock = false;
        }

        /// <summary>
        /// Passes 45 as workflowId, so NavigateToEtape opens the section-based document list
        /// instead of the flat list.
        /// </summary>
        private async void TravauxButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            await NavigateToEtape(sender, belvaRix.Contracts.Enum.EtapeGroupeEnum.Travaux, 45);
            TapLock = false;
        }
        
        private async void PreventionButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            // No workflowId is given, so NavigateToEtape takes the null branch and opens the plain
            // DocumentListView.
            await NavigateToEtape(sender, belvaRix.Contracts.Enum.EtapeGroupeEnum.PPSPS);
            TapLock = false;
        }

        /// <summary>
        /// Shared by the step buttons; the caller owns TapLock, and this method only animates and
        /// pushes.
        /// </summary>
        private async System.Threading.Tasks.Task NavigateToEtape(object sender, belvaRix.Contracts.Enum.EtapeGroupeEnum etapeGroupeEnum, int? workflowId = null)
        {
            var vm = (ViewModels.Affaires.AffaireDetailsViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            // A null workflowId picks DocumentListView keyed by the step's integer value; any
            // value picks DocumentListBySectionView with that id as well.
            if (workflowId == null)
                await Navigation.PushAsync(new Documents.DocumentListView(vm.Affaire.Id, (int)etapeGroupeEnum));
            else
                await Navigation.PushAsync(new Documents.DocumentListBySectionView(vm.Affaire.Id, (int)etapeGroupeEnum, workflowId.Value));
        }

        
        
        private async void NavigateToIntervenants_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new AffaireIntervenantsView(vm.Affaire.Id, false));
            TapLock = false;
        }

        /// <summary>
        /// Called from outside the class (internal) to hide the refresh button, for example when
        /// the view is hosted where refreshing is not offered.
        /// </summary>
        internal void MaskRefreshButton()
        {
            RefreshButton.IsVisible = false;
        }


        /// <summary>
        /// Not guarded by TapLock, so repeated taps can start several concurrent downloads on the
        /// view model.
        /// </summary>
        private async void DownloadAllFiles_OnTapped(object sender, EventArgs e)
        {
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            await vm.DownloadAllFiles();
        }

        #endregion

        #region Commande

        private async void CommandeButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            // No tap animation runs here; the list is opened with the partial affair's id and a
            // fixed title string.
            await Navigation.PushAsync(new dralaVia.Mobile.Views.Commandes.CommandesListView(vm.AffairePartialViewModel.AffairePartial.Id, "Toutes les commandes dématérialisées"));
            TapLock = false;
        }

        private async void CommandeInfoButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            // Uses vm.Affaire.Id, whereas the order list above reads the id from
            // AffairePartialViewModel.AffairePartial.
            await Navigation.PushAsync(new Commandes.CommandesInfosListView(vm.Affaire.Id));
            TapLock = false;

        }

        #endregion

        /// <summary>
        /// Despite the handler name, this calls the view model's TakePhoto; the file handler below
        /// calls PickPhoto.
        /// </summary>
        private async void PickPhoto_OnClicked(object sender, EventArgs e)
        {
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            await vm.TakePhoto();
        }

        private async void PickFile_OnClicked(object sender, EventArgs e)
        {
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            await vm.PickPhoto();
        }
        
        private async void NavigateToControle_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            var aff = vm.Affaire;
            await Navigation.PushAsync(new dralaVia.Mobile.Views.Controles.ControlesListView(aff.Id, aff.NumAffaire));
            TapLock = false;
        }
        
        /// <summary>
        /// The affair comes from the event argument, not from BindingContext, so no cast is
        /// involved.
        /// </summary>
        private async void AffaireReseauCardStrippedView_OnClickOpenMap(object sender, belvaRix.Contracts.Interfaces.IAffairePartial e)
        {
            await Navigation.PushAsync(new dralaVia.Mobile.Views.Home.MapView(e));
        }
        
        /// <summary>
        /// Synchronous: shows the direction chooser for the affair without pushing a page.
        /// </summary>
        private void AffaireReseauCardStrippedView_OnClickOpenDirection(object sender, belvaRix.Contracts.Interfaces.IAffairePartial e)
        {
            DirectionChooserView.ShowDirection(e);
        }

        /// <summary>
        /// Like DownloadAllFiles_OnTapped, this runs without TapLock and delegates the work to the
        /// view model.
        /// </summary>
        private async void DownloadAllButton_OnClicked(object sender, EventArgs e)
        {
            var vm = (ViewModels.Affaires.AffaireDetailsReseauViewModel)BindingContext;
            await AnimationHelper.TapButtonAnimation(sender);
            await vm.DownloadAllPhotos();
        }
        #endregion
    }
}
