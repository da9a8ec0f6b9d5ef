/*
 * Builds a tabbed home screen whose optional tabs depend on settings flags, with one view model
 * shared by the dashboard tab and the to-do tab's badge. The view model is reinitialized on
 * appearing only when ShouldRefresh was set beforehand, and the page title follows the selected
 * tab.
 */
using System;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using TabbedPage = Xamarin.Forms.TabbedPage;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : TabbedPage, IHaveForceRefresh
    {
        /// <summary>
        /// One shared instance, so reinitializing it updates both the dashboard and the badge
        /// count.
        /// </summary>
        private readonly MainPageViewModel _mainPageViewModel;
        private bool _shouldRefresh;
        public bool ShouldRefresh
        {
            get => _shouldRefresh;
            set
            {
                // Unchanged values raise no property-changed notification.
                if (value == _shouldRefresh)
                    return;
                _shouldRefresh = value;
                OnPropertyChanged(nameof(ShouldRefresh));
            }
        }

        public HomeView()
        {
            InitializeComponent();
            _mainPageViewModel = new MainPageViewModel();
            Children.Add(new DashboardView(_mainPageViewModel));
            if (Settings.Current.CanDisplayMapTabbedPage)
                Children.Add(new MapView());
            if (Settings.Current.CanDisplayRechercheAvanceeTabbedPage)
                Children.Add(new AdvancedSearchView());
            if (Settings.Current.CanDisplayATraiterTabbedPage)
            {
                TodoSummaryView todoSummaryView = new TodoSummaryView
                {
                    BindingContext = _mainPageViewModel.NotificationViewModel,
                };
                // Binds the tab badge to Total on the notification view model set as this view's
                // binding context.
                todoSummaryView.SetBinding(TabBadge.BadgeTextProperty, nameof(_mainPageViewModel.NotificationViewModel.Total));
                Children.Add(todoSummaryView);
            }
            On<Android>().SetIsSmoothScrollEnabled(false);
            On<Android>().DisableSmoothScroll();
        }

        protected override async void OnAppearing()
        {
            if (ShouldRefresh)
            {
                // Cleared before awaiting, so an appearance during initialization does not start a
                // second refresh.
                ShouldRefresh = false;

                await _mainPageViewModel.Initialize();
            }

            // With a refresh, this runs only after initialization completes.
            base.OnAppearing();
        }

        protected override void OnCurrentPageChanged()
        {
            Title = CurrentPage.Title;
            base.OnCurrentPageChanged();
        }
    }
}
