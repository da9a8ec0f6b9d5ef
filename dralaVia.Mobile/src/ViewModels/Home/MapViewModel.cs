using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Repository;
using belvaRix.Models;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Models.Autocomplete;
using dralaVia.Mobile.Models.Map;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels.Affaires;
using Plugin.Geolocator;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Home
{
    /// <summary>
    /// Map of the affaires: clusters and pins of the visible zone, the selected affaire or cluster,
    /// the search box (places and affaire numbers) and the correction of an affaire's position.
    /// Opened on one affaire, the map shows that affaire only.
    /// </summary>
    public class MapViewModel : PageViewModelBase
    {
        private const float AffaireZoom = 16f;
        private const float MyPositionZoom = 14f;

        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private IAffaireService AffaireService => _scope?.Resolve<IAffaireService>();
        private IAffaireExterneService AffaireExterneService => _scope?.Resolve<IAffaireExterneService>();

        private IList<AffairePin> _pins;
        private MapZone _mapZone;
        private MapPosition _mapPosition;
        private ApiLatLng _markerPosition;
        private IAffaireCluster _selectedCluster;
        private AffairePartialViewModel _selectedAffaire;
        private IList<AutocompleteViewModel> _autocompleteList;
        private string _searchString;
        private FilterViewModel _filterModel = new FilterViewModel();
        private bool _isMovingMarker;
        private bool _hideCardPanel;
        private bool _isAutocompleteRefreshing;
        private bool _isMapRefreshing;

        public MapViewModel()
        {
            // The map opens where it was last left.
            var settings = Settings.Current;
            MapPosition = new MapPosition(new ApiLatLng(settings.LastMapPositionLat, settings.LastMapPositionLng), settings.LastMapZoom);
        }

        public MapViewModel(IAffairePartial affaire)
        {
            AffairePartial = affaire;
            ShowAffaireOnly(affaire);
        }

        public MapViewModel(AffaireJalonsViewModel affaireJalonsViewModel)
        {
            AffaireJalonsViewModel = affaireJalonsViewModel;
            AffairePartial = affaireJalonsViewModel.Affaire;
            ShowAffaireOnly(AffairePartial);
        }

        /// <summary>
        /// The affaire the page was opened on, if any.
        /// </summary>
        public IAffairePartial AffairePartial { get; }

        public AffaireJalonsViewModel AffaireJalonsViewModel { get; }

        public bool IsAffaire => AffairePartial != null;

        public TypeDossierEnum TypeDossier => AffaireJalonsViewModel != null ? TypeDossierEnum.Branchement : TypeDossierEnum.Reseau;

        public bool ShowNoGPSMsg => IsAffaire && (AffairePartial.Lat == null || AffairePartial.Lng == null);

        public IList<AffairePin> Pins
        {
            get => _pins;
            set { if (Equals(_pins, value)) return; _pins = value; OnPropertyChanged(); }
        }

        public MapZone MapZone
        {
            get => _mapZone;
            set { if (Equals(_mapZone, value)) return; _mapZone = value; OnPropertyChanged(); }
        }

        public MapPosition MapPosition
        {
            get => _mapPosition;
            set { if (Equals(_mapPosition, value)) return; _mapPosition = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Where the user dropped the marker being moved.
        /// </summary>
        public ApiLatLng MarkerPosition
        {
            get => _markerPosition;
            set { if (Equals(_markerPosition, value)) return; _markerPosition = value; OnPropertyChanged(); }
        }

        public IAffaireCluster SelectedCluster
        {
            get => _selectedCluster;
            set
            {
                if (Equals(_selectedCluster, value)) return;
                _selectedCluster = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowCardPanel));
            }
        }

        public AffairePartialViewModel SelectedAffaire
        {
            get => _selectedAffaire;
            set
            {
                if (Equals(_selectedAffaire, value)) return;
                _selectedAffaire = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ShowCardPanel));
                OnPropertyChanged(nameof(ShowUpdatePositionButton));
            }
        }

        public bool ShowCardPanel => !HideCardPanel && (SelectedAffaire != null || SelectedCluster != null);

        public bool ShowUpdatePositionButton => SelectedAffaire != null && !IsMovingMarker;

        public bool HideCardPanel
        {
            get => _hideCardPanel;
            set { if (_hideCardPanel == value) return; _hideCardPanel = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowCardPanel)); }
        }

        public bool IsMovingMarker
        {
            get => _isMovingMarker;
            set { if (_isMovingMarker == value) return; _isMovingMarker = value; OnPropertyChanged(); OnPropertyChanged(nameof(ShowUpdatePositionButton)); }
        }

        public IList<AutocompleteViewModel> AutocompleteList
        {
            get => _autocompleteList;
            set { if (Equals(_autocompleteList, value)) return; _autocompleteList = value; OnPropertyChanged(); }
        }

        public string SearchString
        {
            get => _searchString;
            set { if (string.Equals(_searchString, value, StringComparison.Ordinal)) return; _searchString = value; OnPropertyChanged(); }
        }

        public FilterViewModel FilterModel
        {
            get => _filterModel;
            set { if (Equals(_filterModel, value)) return; _filterModel = value; OnPropertyChanged(); }
        }

        public bool IsAutocompleteRefreshing
        {
            get => _isAutocompleteRefreshing;
            set { if (_isAutocompleteRefreshing == value) return; _isAutocompleteRefreshing = value; OnPropertyChanged(); }
        }

        public bool IsMapRefreshing
        {
            get => _isMapRefreshing;
            set { if (_isMapRefreshing == value) return; _isMapRefreshing = value; OnPropertyChanged(); }
        }

        private void ShowAffaireOnly(IAffairePartial affaire)
        {
            if (affaire.Lat == null || affaire.Lng == null)
            {
                Pins = new List<AffairePin>();
                return;
            }

            Pins = new List<AffairePin> { new AffairePin(affaire.Lat.Value, affaire.Lng.Value, affaire) };
            MapPosition = new MapPosition(new ApiLatLng(affaire.Lat.Value, affaire.Lng.Value), AffaireZoom);
        }

        /// <summary>
        /// Centres the map on the device's position, or leaves it where it was when the position
        /// cannot be had.
        /// </summary>
        public async Task CenterMapOnMe()
        {
            var position = await GetCurrentPosition();
            if (position != null)
            {
                MapPosition = new MapPosition(new ApiLatLng(position.Latitude, position.Longitude), MyPositionZoom);
            }
        }

        /// <summary>
        /// Lists the affaires around the device, nearest first. False when the position is unknown.
        /// </summary>
        public async Task<bool> SearchAroundPosition()
        {
            var position = await GetCurrentPosition();
            if (position == null) return false;

            MapPosition = new MapPosition(new ApiLatLng(position.Latitude, position.Longitude), MyPositionZoom);

            if (!ViewModelHelper.CheckInternetAvailability(_scope.Resolve<Core.Network.IConnectivityService>(), MessageBox)) return true;

            IsAutocompleteRefreshing = true;
            try
            {
                var affaires = await AffaireExterneService.AffaireNear(_cancellationTokenSource.Token, position.Latitude, position.Longitude, FilterModel);
                AutocompleteList = affaires?
                    .Select(a => new AutocompleteViewModel(a, position))
                    .OrderBy(a => a.Distance ?? double.MaxValue)
                    .ToList();
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsAutocompleteRefreshing = false;
            }

            return true;
        }

        /// <summary>
        /// Reloads the clusters and pins of the visible zone, and remembers the zone for the next
        /// opening. Opened on one affaire, the map keeps that affaire's pin only.
        /// </summary>
        public async Task UpdatePins()
        {
            var zone = MapZone;
            if (zone == null) return;

            var position = MapPosition;
            if (position?.ApiLatLng != null)
            {
                Settings.Current.LastMapPositionLat = position.ApiLatLng.Latitude;
                Settings.Current.LastMapPositionLng = position.ApiLatLng.Longitude;
                Settings.Current.LastMapZoom = position.Zoom;
            }

            if (IsAffaire || !IsConnected) return;

            IsMapRefreshing = true;
            try
            {
                var bounds = new BoundedAffaireRequestParameters(zone.ApiLatLngBounds, zone.Zoom);
                var result = await AffaireExterneService.GetAffairesAroundClustered(_cancellationTokenSource.Token, FilterModel, bounds);
                if (result == null) return;

                var pins = new List<AffairePin>();
                pins.AddRange((result.Clusters ?? new List<IAffaireCluster>()).Select(c => new AffairePin(c.Latitude, c.Longitude, c)));
                pins.AddRange((result.Affaires ?? new List<IAffairePartial>())
                    .Where(a => a.Lat != null && a.Lng != null)
                    .Select(a => new AffairePin(a.Lat.Value, a.Lng.Value, a)));
                Pins = pins;
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsMapRefreshing = false;
            }
        }

        public Task SelectAffaire(IAffairePartial affaire)
        {
            SelectedCluster = null;
            SelectedAffaire = affaire == null ? null : new AffairePartialViewModel(affaire);
            return Task.CompletedTask;
        }

        public Task CloseAffaire()
        {
            SelectedCluster = null;
            SelectedAffaire = null;
            IsMovingMarker = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Suggests, for the typed text, the places Google knows and the affaires whose number
        /// matches. Needs three characters and a connection.
        /// </summary>
        public async Task Autocomplete()
        {
            var text = SearchString?.Trim();
            if (string.IsNullOrEmpty(text) || text.Length < 3 || !IsConnected)
            {
                ClearAutoComplete();
                return;
            }

            IsAutocompleteRefreshing = true;
            try
            {
                var token = _cancellationTokenSource.Token;
                var suggestions = new List<AutocompleteViewModel>();

                var affaires = await AffaireExterneService.Search(token, new SearchViewModel { SearchAffaireNum = text }, FilterModel, 0, 5);
                suggestions.AddRange(affaires?.Select(a => new AutocompleteViewModel(a, null)) ?? Enumerable.Empty<AutocompleteViewModel>());

                var places = await new GooglePlaceService().GetPlaces(text, token);
                if (places?.Status == GoogleApiStatus.Ok && places.AutoCompletePlaces != null)
                {
                    suggestions.AddRange(places.AutoCompletePlaces.Select(p => new AutocompleteViewModel(p)));
                }

                // A newer text has replaced this one while the lookups ran.
                if (!string.Equals(text, SearchString?.Trim(), StringComparison.Ordinal)) return;
                AutocompleteList = suggestions;
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsAutocompleteRefreshing = false;
            }
        }

        public void ClearAutoComplete()
        {
            AutocompleteList = null;
        }

        public async Task Filter(FilterViewModel filter)
        {
            FilterModel = filter;
            await CloseAffaire();
            await UpdatePins();
        }

        /// <summary>
        /// Sends the moved marker's position as the affaire's new position. False, with a message,
        /// when nothing was sent.
        /// </summary>
        public async Task<bool> UpdateAffairePosition()
        {
            var affaire = AffairePartial ?? SelectedAffaire?.AffairePartial;
            if (affaire == null || MarkerPosition == null) return false;

            if (!ViewModelHelper.CheckInternetAvailability(_scope.Resolve<Core.Network.IConnectivityService>(), MessageBox)) return false;

            try
            {
                IsBusy = true;
                await AffaireService.UpdatePosition(affaire.Id, MarkerPosition, _cancellationTokenSource.Token);
                MessageBox.SetMessage(MessageType.Success, "La position de l'affaire a été mise à jour.", true);
                return true;
            }
            catch (TaskCanceledException)
            {
                return false;
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "La position de l'affaire n'a pas pu être mise à jour.");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private static async Task<GpsPosition> GetCurrentPosition()
        {
            try
            {
                if (!CrossGeolocator.IsSupported || !CrossGeolocator.Current.IsGeolocationEnabled) return null;
                var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
                return position == null ? null : new GpsPosition(position.Latitude, position.Longitude);
            }
            catch (Exception)
            {
                // A refused permission or a missing fix both mean "position unknown".
                return null;
            }
        }
    }
}
