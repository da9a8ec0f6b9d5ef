/*
 * Drives a menu panel that shows the stored user mail and hides itself on overlay taps. Each menu
 * entry pushes its page and then hides the panel. Logout is handed to NavigationService with the
 * application's Autofac scope and guarded against repeated taps.
 */
using Autofac;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.Views.Parameters;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemPanelView : ContentView
    {
        private bool _tapLock;
        /// <summary>
        /// Raises a property change only when the value really changes.
        /// </summary>
        private bool TapLock
        {
            get => _tapLock;
            set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        public MenuItemPanelView()
        {
            InitializeComponent();
            User.Text = Settings.Current.Mail;
        }
        private void Overlay_OnTapped(object sender, EventArgs e)
        {
            CloseMenu();

        }

        private void CloseMenu()
        {
            // Hiding is skipped when the panel is already hidden.
            if (IsVisible == false) return;
            IsVisible = false;
        }

        private async void Preferences_OnTapped(object sender, EventArgs e)
        {
            // The panel is hidden only once the push has completed.
            await Navigation.PushAsync(new ParametersView());
            CloseMenu();
        }

        private async void ManageStorage_OnTapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StorageView());
            CloseMenu();
        }
        private async void Help_OnTapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new HelpPage());
            CloseMenu();
        }
        private async void Deconnecter_OnTapped(object sender, EventArgs e)
        {
            // Taps arriving while a logout is still awaited are ignored, so Logout is not started
            // twice at once.
            if (TapLock) return;
            TapLock = true;
            await NavigationService.Logout(_scope);
            TapLock = false;
        }

        /// <summary>
        /// Read when the view is constructed; Application.Current must be the App type here or the
        /// cast throws.
        /// </summary>
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;

    }
}
