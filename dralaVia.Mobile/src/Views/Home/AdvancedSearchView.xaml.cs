/*
 * Code-behind for an advanced search page that creates its own view model, binds it as the page
 * context and forwards UI events to it. Appearing awaits the view model's initialization, and
 * entry updates or the refresh button call RefreshCache(true). A cog toolbar item shows a menu
 * panel, and entry focus toggles a button panel.
 */
using System;
using dralaVia.Mobile.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedSearchView : ContentPage
    {
        private readonly AdvancedSearchViewModel _advancedSearchViewModel;
        
        public AdvancedSearchView()
        {
            InitializeComponent();
            
            _advancedSearchViewModel = new AdvancedSearchViewModel();
            BindingContext = _advancedSearchViewModel;

            var configItem = new ToolbarItem("Configurer", "ic_cog", ShowMenuItems, ToolbarItemOrder.Default, 0)
            {
                AutomationId = "Configurer"
            };
            
            ToolbarItems.Add(configItem);
        }

        protected override async void OnAppearing()
        {
            // Initialization is awaited first, so base.OnAppearing runs only after it completes.
            await _advancedSearchViewModel.Initialize();
            base.OnAppearing();
        }

        private async void SurroundedElement_OnUpdate(object sender, EventArgs e)
        {
            // The sender must be a SurroundedEntry or the cast throws; focus returns to it once
            // the refresh completes.
            await _advancedSearchViewModel.RefreshCache(true);
            ((CustomViews.SurroundedEntry)sender).FocusElement();
        }
        
        private async void ButtonLocked_OnClickedLocked(object sender, EventArgs e)
        {
            if (_advancedSearchViewModel.CanSearch())
            {
                // Search is read at click time and handed to the results page.
                await Navigation.PushAsync(new SearchResultsView(_advancedSearchViewModel.Search));
            }
        }
        
        private async void RefreshButton_OnClicked(object sender, EventArgs e)
        {
            await _advancedSearchViewModel.RefreshCache(true);
        }

        private void ShowMenuItems()
        {
            MenuItemsPanel.IsVisible = true;
        }

        private void Entry_OnFocused(object sender, EventArgs eventArgs)
        {
            // The button panel stays hidden while an entry has focus, and Entry_OnUnfocused shows
            // it again.
            ButtonsPanel.IsVisible = false;
        }

        private void Entry_OnUnfocused(object sender, EventArgs eventArgs)
        {
            ButtonsPanel.IsVisible = true;
        }
    }
}
