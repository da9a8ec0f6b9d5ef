/*
 * A map page that shows "affaires" (the app's records) as pins on a custom map and passes the
 * user's gestures to a MapViewModel, which is also its BindingContext. The parameterless
 * constructor creates a default view model, and the other constructors chain to it and then
 * replace that view model with one built from the record they receive. On first appearance the
 * page asks for location permission, builds the map and binds it, then either selects the given
 * record or centers on the user. Map zone changes and search typing each wait one second on their
 * own debouncer before the view model reloads pins or suggestions on the UI thread. The tap
 * handlers share TapLock so that a tap made while another is being handled is ignored.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Models;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Models.Autocomplete;
using dralaVia.Mobile.Models.Map;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentPageBase
    {
        /// <summary>
        /// Set first by the parameterless constructor and replaced by the chaining constructors.
        /// Every handler below works on whichever instance is current.
        /// </summary>
        private MapViewModel _mapViewModel;
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// The map and the search entry use separate debouncers, so the timing for map moves and
        /// for typing is kept apart.
        /// </summary>
        private readonly Debouncer _mapDebouncer;
        private readonly Debouncer _autocompleteDebouncer;
        /// <summary>
        /// Set before the first await in OnAppearing, so the permission prompt and the map build
        /// happen only once per page, even if the page appears again after navigation.
        /// </summary>
        private bool _isInitialized = false;

        /// <summary>
        /// At most one of these two is set, by the matching constructor. OnAppearing checks Affaire
        /// first.
        /// </summary>
        private IAffairePartial Affaire { get; }
        public AffaireJalonsViewModel AffaireJalonsViewModel { get; }

        /// <summary>
        /// Null until BuildMap runs on first appearance. MoveMapPosition checks for this.
        /// </summary>
        private CustomMap _map;
        private bool _tapLock;
        /// <summary>
        /// The setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The view model is assigned before InitializeComponent so that the XAML bindings resolve
        /// against it from the start.
        /// </summary>
        public MapView()
        {
            _mapViewModel = new MapViewModel();
            BindingContext = _mapViewModel;

            InitializeComponent();

            // Only iOS gets the 10-unit margin around the action buttons.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ActionButtons.Margin = new Thickness(10);
            }
            
            Icon = (FileImageSource)"ic_map_marker_alt";
            var item = new ToolbarItem("Configurer", "ic_cog", ShowMenuItems)
            {
                AutomationId = "Configurer"
            };

            ToolbarItems.Add(item);
            
            _mapDebouncer = new Debouncer(TimeSpan.FromSeconds(1));
            _autocompleteDebouncer = new Debouncer(TimeSpan.FromSeconds(1));
        }

        /// <summary>
        /// this() runs first, so the toolbar item and the debouncers already exist. Only the view
        /// model and the BindingContext are replaced here.
        /// </summary>
        public MapView(IAffairePartial aff) : this()
        {
            Affaire = aff;
            Title = "Affaire " + Affaire.NumAffaire;

            _mapViewModel = new MapViewModel(Affaire);
            BindingContext = _mapViewModel;
        }

        /// <summary>
        /// Same chaining as the record constructor, but the title and the view model come from the
        /// jalons view model.
        /// </summary>
        public MapView(AffaireJalonsViewModel affaireJalonsViewModel) : this()
        {
            AffaireJalonsViewModel = affaireJalonsViewModel;
            Title = "Affaire " + AffaireJalonsViewModel.Affaire.NumAffaire;

            _mapViewModel = new MapViewModel(AffaireJalonsViewModel);
            BindingContext = _mapViewModel;
        }
        
        /// <summary>
        /// async void because it overrides a page event. The permission result is not used, so the
        /// map is built whether or not access was granted.
        /// </summary>
        protected override async void OnAppearing()
        {
            if (_isInitialized) return;
            _isInitialized = true;
            
            await AskLocationPermission();
            
            BuildMap();

            // A record passed to a constructor takes priority. The map centers on the user only
            // when the page was opened without one.
            if (Affaire != null) ShowAffaire(Affaire);
            else if (AffaireJalonsViewModel != null) ShowAffaire(AffaireJalonsViewModel.Affaire);
            else await _mapViewModel.CenterMapOnMe();
            
            // Reached only on the first appearance, because later appearances return at the guard.
            base.OnAppearing();
        }

        /// <summary>
        /// The checks run in order: the platform supports geolocation, permission is granted and
        /// the location service is available, and the GPS is switched on. Each failure shows its
        /// own alert and stops.
        /// </summary>
        private async void SearchAround_OnClicked(object sender, EventArgs e)
        {
            if (!CrossGeolocator.IsSupported)
            {
                await DisplayAlert("Non disponible", "La localisation n'est pas disponible sur cet appareil.", "Ok");
                return;
            }

            if (!await AskLocationPermission() ||
                !CrossGeolocator.Current.IsGeolocationAvailable)
            {
                await DisplayAlert("GPS", "belvaRix ne peut pas acceder à votre GPS", "Ok");
                return;
            }

            if (!CrossGeolocator.Current.IsGeolocationEnabled)
            {
                await DisplayAlert("Activez votre GPS", "Votre GPS est actuellement éteint", "Ok");
                return;
            }

            var isDefined = await _mapViewModel.SearchAroundPosition();
            // SearchAroundPosition returns false when no position could be found. Android gets an
            // extra hint to get a fix in another map app first.
            if (!isDefined) 
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    await DisplayAlert("Position inconnue", "belvaRix n'arrive pas à déterminer votre position. Essayez d'ouvrir Google Map, de vous localiser, puis de revenir dans belvaRix.", "Ok");
                }
                else
                {
                    await DisplayAlert("Position inconnue", "belvaRix n'arrive pas à déterminer votre position.", "Ok");
                }
            }
        }

        /// <summary>
        /// Returns true only when the status ends up Granted, either already or after the request.
        /// Any exception counts as not granted.
        /// </summary>
        private async Task<bool> AskLocationPermission()
        {
            try
            {
                const Permission permissions = Permission.Location;
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permissions);
                
                if (status != PermissionStatus.Granted)
                {
                    // A rationale alert is shown before the system prompt only when the platform
                    // asks for one.
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(permissions))
                    {
                        await DisplayAlert("Localisation", "belvaRix a besoin de votre position pour trouver les affaires à proximité.", "OK");
                    }
                    var permissionResults = await CrossPermissions.Current.RequestPermissionsAsync(permissions);
                    // If the results do not contain the location entry, the status stays at the
                    // value checked earlier.
                    if (permissionResults.ContainsKey(permissions))
                    {
                        status = permissionResults[permissions];
                    }
                }

                if (status == PermissionStatus.Granted)
                    return true;
                
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The map is created here, after the permission request, rather than in XAML. Its bindings
        /// resolve against the view model inherited through the page's BindingContext.
        /// </summary>
        private void BuildMap()
        {
            _map = new CustomMap
            {
                AutomationId = "MapView_MapRenderer"
            };
            _map.SetBinding(CustomMap.CustomPinsProperty, nameof(MapViewModel.Pins));
            _map.SetBinding(CustomMap.MapZoneProperty, nameof(MapViewModel.MapZone));
            _map.SetBinding(CustomMap.MapPositionProperty, nameof(MapViewModel.MapPosition));
            _map.SetBinding(CustomMap.SelectedAffaireClusterProperty, nameof(MapViewModel.SelectedCluster));
            _map.SetBinding(CustomMap.MarkerPositionProperty, nameof(MapViewModel.MarkerPosition));

            // Zone changes go through the debouncer, and pin selections go straight to the view
            // model.
            _map.MapZoneUpdated += Map_OnMapZoneUpdated;
            _map.AffaireSelected += ShowAffaire;

            Grid.SetRowSpan(_map, 2);
            // Inserting at index 0 draws the map under the other grid children, spanning both
            // rows.
            ContentGrid.Children.Insert(0, _map);
        }

        /// <summary>
        /// The zone argument is not passed on, because UpdatePins takes no parameters. With several
        /// zone events within a second, only the debounced callback reloads the pins.
        /// </summary>
        private void Map_OnMapZoneUpdated(MapZone zone)
        {
            _mapDebouncer.Debounce(() =>
            {
                // BeginInvokeOnMainThread makes sure the view model update, which changes bound
                // UI, runs on the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await _mapViewModel.UpdatePins();
                });
            });
        }

        private async void CloseClusterAffaires_OnTapped(object sender, EventArgs e)
        {
            await _mapViewModel.CloseAffaire();
        }

        /// <summary>
        /// async void, so it can serve both as the AffaireSelected handler and as a fire-and-forget
        /// call from the tap handlers.
        /// </summary>
        private async void ShowAffaire(IAffairePartial affairepartial)
        {
            await _mapViewModel.SelectAffaire(affairepartial);
        }

        /// <summary>
        /// A suggestion holds either a record or a place id. A record moves the map and selects it.
        /// A place id is resolved through the Google place lookup, and only the first result's
        /// coordinates are used.
        /// </summary>
        private async void NavigateToAffaireAround_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            try
            {
                var view = sender as VisualElement;
                if (view != null)
                {

                    if (view.BindingContext is AutocompleteViewModel autocompleteViewModel)
                    {
                        if(autocompleteViewModel.Affaire != null)
                        {
                            var lat = autocompleteViewModel.Affaire.Lat;
                            var lng = autocompleteViewModel.Affaire.Lng;

                            MoveMapPosition(lat, lng);
                            ShowAffaire(autocompleteViewModel.Affaire);
                        }
                        else
                        {
                            var place = new GooglePlaceService();
                            
                            var placesResult = await place.GetCoordianationPlace(autocompleteViewModel.placeId, _cancellationToken);

                            // Stops silently if there is no response, the status is not Ok, or
                            // there are no coordinates. The finally block still releases TapLock.
                            if (placesResult == null || placesResult.Status != GoogleApiStatus.Ok ||
                        placesResult.ResultCordination == null) return;

                            var results = placesResult.ResultCordination.Select(a => new
                            {
                                Lat = a.geometry.location.lat,
                                Lng = a.geometry.location.lng
                            }).FirstOrDefault();

                            if (results != null)
                            {
                                MoveMapPosition(results.Lat, results.Lng);
                                // Any open record is closed, because the map now centers on a
                                // place rather than a record.
                                await _mapViewModel.CloseAffaire();
                            }
                        }
                    }

                }
            }
            finally
            {
                TapLock = false;
            }
        }

        private async void AffaireInCluster_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            // The lock is released after the if blocks, so a tap whose BindingContext is not a
            // record is ignored and still frees it.
            if (sender is VisualElement view)
            {
                if (view.BindingContext is IAffairePartial affaire)
                {
                    await AnimationHelper.TapButtonAnimation(sender);
                    // Clearing the bound cluster closes the cluster list before the chosen record
                    // is shown.
                    _mapViewModel.SelectedCluster = null;
                    ShowAffaire(affaire);
                }
            }
            TapLock = false;
        }

        private void SearchEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing is debounced like map moves, and after one second the suggestions are fetched
            // on the UI thread.
            if (_mapViewModel != null)
            {
                _autocompleteDebouncer.Debounce(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await _mapViewModel.Autocomplete();
                    });
                });
            }
        }

        private async void AffaireCardView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            var affaire = (AffairePartialViewModel)((VisualElement)sender).BindingContext;
            // The record's TypeDossier is cast to TypeDossierEnum to choose the details page.
            await Navigation.PushAsync(NavigationService.AffaireDetails(affaire.AffairePartial.Id, (TypeDossierEnum)affaire.AffairePartial.TypeDossier));
            TapLock = false;
        }

        private async void AffaireBranchementCardView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            var affaire = (AffaireJalonsViewModel)((VisualElement)sender).BindingContext;
            // Cards of this kind always open as ConsultationBranchement.
            await Navigation.PushAsync(NavigationService.AffaireDetails(affaire.Affaire.Id, TypeDossierEnum.ConsultationBranchement));
            TapLock = false;
        }
        private async void OpenFilter_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;

            _mapViewModel.ClearAutoComplete();

            // The popup gets this page's view model, so the filters it sets act on this map
            // directly.
            var filterView = new PopupFilterView(_mapViewModel);
            await Navigation.PushModalAsync(filterView);

            TapLock = false;
        }

        private void ShowMenuItems()
        {
            MenuItemsPanel.IsVisible = true;
        }

        /// <summary>
        /// The suggestions are cleared even when coordinates are missing or the map has not been
        /// built yet.
        /// </summary>
        private void MoveMapPosition(double? destLat, double? destLng)
        {
            _mapViewModel.ClearAutoComplete();
            
            if (destLat == null || destLng == null || _map == null) return;

            var latValue = destLat.Value;
            var lngValue = destLng.Value;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the position is set through the bound MapPosition property with a value
                // of 10.
                _map.MapPosition = new MapPosition(new ApiLatLng(latValue, lngValue), 10);
            }
            else
            {
                // Elsewhere the move waits 500 ms and then centers on a 5 km radius. Returning
                // false makes the timer fire only once.
                Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
                            {
                                _map.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius
                                      (new Xamarin.Forms.Maps.Position(latValue, lngValue),
                                      Xamarin.Forms.Maps.Distance.FromKilometers(5)));
                               return false;

                            });
            }
        }

        private async void MoveMarker_OnTapped(object sender, EventArgs e)
        {
            await AnimationHelper.TapButtonAnimation(sender);
            
            // Uses the view model's own AffairePartial, or if that is null, the selected record's.
            // Passing true starts marker-moving mode.
            _map.MoveAffairePosition(_mapViewModel.AffairePartial ?? _mapViewModel.SelectedAffaire?.AffairePartial, true);
            _mapViewModel.IsMovingMarker = true;
        }

        private async void SaveMarkerPosition_OnTapped(object sender, EventArgs e)
        {
            await AnimationHelper.TapButtonAnimation(sender);
            
            // On failure the page stays in marker-moving mode so the user can try again.
            var result = await _mapViewModel.UpdateAffairePosition();
            if (!result) return;

            _mapViewModel.IsMovingMarker = false;
            _map.MoveAffairePosition(_mapViewModel.AffairePartial ?? _mapViewModel.SelectedAffaire?.AffairePartial, false);

            // Flags the navigation stack for a refresh, because the saved position changes data
            // that other pages show.
            Navigation.FlagToRefresh();
        }

        private async void OpenDirection_OnTapped(object sender, EventArgs e)
        {
            // Returns before the tap animation when no record is selected.
            if (_mapViewModel.SelectedAffaire?.AffairePartial == null) return;
            await AnimationHelper.TapButtonAnimation(sender);
            DirectionChooserView.ShowDirection(_mapViewModel.SelectedAffaire.AffairePartial);
        }

        private void HideAffaireArount_OnTapped(object sender, EventArgs e)
        {
            _mapViewModel.ClearAutoComplete();
        }

        private void SearchEntry_OnUnfocused(object sender, FocusEventArgs e)
        {
            // The card panel is hidden while the search entry has focus and shown again when it
            // loses focus.
            _mapViewModel.HideCardPanel = false;
        }

        private void SearchEntry_OnFocused(object sender, FocusEventArgs e)
        {
            _mapViewModel.HideCardPanel = true;
            // Clearing the suggestions on focus means each edit starts with no stale suggestion
            // list.
            _mapViewModel.ClearAutoComplete();
        }
    }
}
