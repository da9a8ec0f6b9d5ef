/*
 * Drives a paged results list: the constructor keeps the search view model and takes the results
 * view model from the page's binding context. On first appearance, results are initialized from
 * the search and a first page loads while a spinner shows. Reaching the last item loads another
 * page and shows an info grid, and tapping a card opens its details.
 */
using System;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchResultsView
    {
        private readonly SearchViewModel _searchViewModel;
        private readonly ResultsViewModel _resultsViewModel;

        /// <summary>
        /// Set to false on first appearance, so later appearances, such as returning from a pushed
        /// details page, do not reload.
        /// </summary>
        private bool _init = true;

        public SearchResultsView(SearchViewModel vm)
        {
            _searchViewModel = vm;
            InitializeComponent();
            // The binding context is only available once InitializeComponent has run, so this cast
            // must come after it.
            _resultsViewModel = (ResultsViewModel)BindingContext;

            var item = new ToolbarItem("Configurer", "ic_cog", ShowMenuItems);
            ToolbarItems.Add(item);
        }

        protected override async void OnAppearing()
        {
            if (_init)
            {
                _init = false;
                try
                {
                    FirstLoadActivityIndicator.IsVisible = true;
                    _resultsViewModel.Initialize(_searchViewModel);
                    await _resultsViewModel.LoadMore();
                }
                finally
                {
                    FirstLoadActivityIndicator.IsVisible = false;
                }
            }
            base.OnAppearing();
        }

        private async void ListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Paging only starts when the item that appears is the last one loaded so far.
            if (e.Item is AffairePartialViewModel affairePartialViewModel && affairePartialViewModel == _resultsViewModel.LastItem)
            {
                InfoGrid.IsVisible = true;
                await _resultsViewModel.LoadMore();
            }
        }

        private void ListView_OnItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            if (InfoGrid.IsVisible)
            {
                // The grid is hidden once any other item leaves view.
                if (e.Item is AffairePartialViewModel affairePartialViewModel && affairePartialViewModel != _resultsViewModel.LastItem)
                {
                    InfoGrid.IsVisible = false;
                }
            }
        }

        private async void AffaireCardView_OnTapped(object sender, EventArgs e)
        {
            var viewModel = (AffairePartialViewModel)((VisualElement)sender).BindingContext;
            await Navigation.PushAsync(NavigationService.AffaireDetails(viewModel.AffairePartial.Id, (belvaRix.Models.TypeDossierEnum)viewModel.AffairePartial.TypeDossier));
        }

        private void ShowMenuItems()
        {
            MenuItemsPanel.IsVisible = true;
        }
    }
}
