/*
 * Dashboard page that lists réseau and branchement dossiers from the injected MainPageViewModel
 * and sends taps on their cards to detail, map and direction views. The constructor binds the page
 * to the view model, and the view model is initialized on the first OnAppearing only. TapLock
 * stops a second card tap from starting another navigation while the first push is still awaited.
 * When the branchement type is selected, reaching the view model's last item asks it to load more
 * entries.
 */
using System;
using belvaRix.Contracts.Interfaces;
using belvaRix.Models;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : ContentPage, IFlowControl
    {
        private readonly MainPageViewModel _mainPageViewModel;
        /// <summary>
        /// Set on the first OnAppearing, so coming back to this page after a pushed page is popped
        /// does not initialize the view model again.
        /// </summary>
        private bool _isInitialized;
        private bool _tapLock;
        /// <summary>
        /// True while a card tap's navigation is running; the setter raises PropertyChanged only
        /// when the value really changes.
        /// </summary>
        public bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value)
                    return;

                _tapLock = value;
                OnPropertyChanged();
            }
        }

        public DashboardView(MainPageViewModel mainPageViewModel)
        {
            _mainPageViewModel = mainPageViewModel;
            // The BindingContext is set before InitializeComponent, so XAML bindings resolve
            // against the view model as soon as they are created.
            BindingContext = _mainPageViewModel;
            InitializeComponent();

            var setting = new ToolbarItem("Configurer", "ic_cog", ShowMenuItems) { AutomationId = "Configurer" };
            ToolbarItems.Add(setting);
        }

        private void ShowMenuItems()
        {
            MenuItemsPanel.IsVisible = true;
        }

        protected override async void OnAppearing()
        {
            if (_isInitialized)
                return;

            _isInitialized = true;

            // base.OnAppearing runs only after Initialize completes, and only on the first
            // appearance, because later calls return early.
            await _mainPageViewModel.Initialize(false);
            base.OnAppearing();
        }

        private async void AffaireCardView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;

            // The sender must be an AffaireReseauCardView whose BindingContext is an
            // AffairePartialViewModel; its Id and TypeDossierEnum.Reseau select the detail page.
            var affairePartialViewModel = (AffairePartialViewModel)((dralaVia.Mobile.Views.Affaires.AffaireReseauCardView)sender).BindingContext;
            await Navigation.PushAsync(NavigationService.AffaireDetails(affairePartialViewModel.AffairePartial.Id, TypeDossierEnum.Reseau));
            
            TapLock = false; //fin traitement
        }

        private async void AffaireBranchementCardView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;

            try
            {
                var affaireJalons = (AffaireJalonsViewModel)((dralaVia.Mobile.Views.Affaires.AffaireBranchementCardView)sender).BindingContext;
                await Navigation.PushAsync(NavigationService.AffaireDetails(affaireJalons.Affaire.Id, TypeDossierEnum.Branchement));
            }
            finally
            {
                TapLock = false;
            }
        }

        private async void SelectBranchementFilter_OnTapped(object sender, EventArgs e)
        {
            // The modal filter page shares this page's BindingContext, so choices made there act
            // on the same MainPageViewModel.
            await Navigation.PushModalAsync(new SelectBranchementFilter { BindingContext = BindingContext } );
        }

        private async void SelectedTypeDossierChanged_OnSelectionChanged(object sender, string text, object key, bool isselected)
        {
            await _mainPageViewModel.TypeDossierChanged();
        }

        private async void ListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Incremental loading applies only to branchement dossiers.
            if(_mainPageViewModel.TypeAffaireSelected != TypeDossierEnum.Branchement)
                return;

            // Loads only when the last item appears and no load is running, so repeated appearance
            // events do not start overlapping loads.
            if (e.Item == _mainPageViewModel.LastItem && _mainPageViewModel.IsLoadingMore == false)
            {
                await _mainPageViewModel.LoadMoreAffairesBranchement();
            }
        }

        private async void AffaireReseauCardView_OnClickOpenMap(object sender, belvaRix.Contracts.Interfaces.IAffairePartial e) => await Navigation.PushAsync(new MapView(e));
        private async void AffaireBranchementCardView_OnClickOpenMap(object sender, ViewModels.Affaires.AffaireJalonsViewModel e) => await Navigation.PushAsync(new MapView(e));

        private void AffaireBranchementCardView_OnClickOpenDirection(object sender, ViewModels.Affaires.AffaireJalonsViewModel e)
        {
            DirectionChooserView.ShowDirection(e.Affaire);
        }

        private void AffaireReseauCardView_OnClickOpenDirection(object sender, IAffairePartial e)
        {
            DirectionChooserView.ShowDirection(e);
        }
    }
}
