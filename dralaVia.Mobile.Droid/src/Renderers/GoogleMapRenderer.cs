/*
 * Android map renderer for CustomMap that draws the element's pins as Google Maps markers and
 * keeps the camera and element properties in step. OnMapReady configures the map and hooks its
 * events. UpdatePinsLocation then clears and rebuilds the markers whenever CustomPins changes,
 * under a semaphore so that rebuilds never overlap. Each added marker's Tag holds its pin's index
 * in _pins, which is how click, info window and move events find their pin. When the camera goes
 * idle, the visible zone and position are written back to the element, while MapPosition changes
 * and layout passes move the camera from the element.
 */
#nullable disable

#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Widget;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Droid.Renderers;
using dralaVia.Mobile.Droid.Utils;
using dralaVia.Mobile.Models.Map;
using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.Views.CustomElements;
using Java.Lang;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Context = Android.Content.Context;

#endregion

// ReSharper disable ConvertIfStatementToConditionalTernaryExpression

[assembly: ExportRenderer(typeof(CustomMap), typeof(GoogleMapRenderer))]

namespace dralaVia.Mobile.Droid.Renderers
{
    public class GoogleMapRenderer : MapRenderer
    {
        /// <summary>
        /// Lower zoom bound applied in OnMapReady. The upper bound is 23, which empty-cluster taps
        /// also respect.
        /// </summary>
        private const float MinimumZoomLevel = 8;
        private readonly Maps.Utility.Droid.Ui.ClusterIconGenerator _clusterIconGenerator;
        private readonly Context _context;
        /// <summary>
        /// Count of 1, so only one UpdatePinsLocation run clears and rebuilds markers at a time and
        /// a later call waits for the earlier one.
        /// </summary>
        private readonly SemaphoreSlim _pinUpdateSemaphore = new SemaphoreSlim(1);
        private GoogleMap _mapView;
        /// <summary>
        /// Snapshot of CustomPins from the last rebuild; marker tags are indexes into this list.
        /// </summary>
        private IList<AffairePin> _pins;
        /// <summary>
        /// Holds only affaire markers from the last rebuild, not cluster markers;
        /// CustomMapOnMoveAffaireEvent searches this list.
        /// </summary>
        private IList<Marker> _affaireMarkers;
        private IAffairePartial _selectedAffaire;
        private Marker _selectedMarker;
        /// <summary>
        /// Set just before the map is cleared, when the selected marker's info window was open, so
        /// that AddAffaireMarker can reopen it on the matching new marker.
        /// </summary>
        private bool _reopenInfo;

        public GoogleMapRenderer(Context context) : base(context)
        {
            _context = context;
            _clusterIconGenerator = new Maps.Utility.Droid.Ui.ClusterIconGenerator(context);
        }

        protected override async void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CustomMap.CustomPinsProperty.PropertyName)
            {
                // The pin rebuild finishes before base handling runs, but the method is async
                // void, so the caller does not wait for it.
                await UpdatePinsLocation();
            }
            else if (e.PropertyName == CustomMap.MapPositionProperty.PropertyName)
            {
                // Camera moves from MapPosition are dropped until OnMapReady has stored the map.
                if (_mapView == null)
                    return;

                var mapPosition = ((CustomMap)Element).MapPosition;
                MoveCamera(mapPosition);
            }

            base.OnElementPropertyChanged(sender, e);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            if (NativeMap == null)
                return;

            // Every layout pass recenters the camera without animation: on MapPosition, or on
            // fixed coordinates at zoom 16 when MapPosition is null.
            var mapPosition = ((CustomMap)Element).MapPosition;
            if (mapPosition != null)
                MoveCamera(mapPosition);
            else
                MoveCamera(45.1820821, 5.7201758, 16, false);
        }

        protected override async void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);
            var customMap = (CustomMap)Element;

            _mapView = map;

            // The my-location layer and its button are enabled only when fine location permission
            // is already granted; no permission is requested here.
            if (_context.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                _mapView.MyLocationEnabled = true;
                _mapView.UiSettings.MyLocationButtonEnabled = true;

                var vm = customMap.BindingContext as MapViewModel;
                // The button is moved for a bound MapViewModel whose IsAffaire is false; any other
                // binding context leaves it in place.
                if (vm != null && !vm.IsAffaire) MoveFindMeButton();
            }

            _mapView.UiSettings.CompassEnabled = true;
            _mapView.SetMinZoomPreference(MinimumZoomLevel);
            _mapView.SetMaxZoomPreference(23f);

            // Info windows are built with the current activity rather than the renderer context.
            var infoWindow = new AffaireInfoWindowAdapter(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            _mapView.SetInfoWindowAdapter(infoWindow);

            _mapView.CameraIdle += MapViewOnCameraIdle;
            _mapView.InfoWindowClick += MapViewOnInfoWindowClick;
            _mapView.MarkerClick += MapViewOnMarkerClick;
            _mapView.MarkerDragEnd += MapViewOnDraggingMarkerEnded;

            await UpdatePinsLocation();
            // Hooked only after the first rebuild has run, so the handler sees the marker lists
            // from a completed rebuild.
            customMap.MoveAffaireEvent += CustomMapOnMoveAffaireEvent;
        }

        /// <summary>
        /// Anchors the location button to the top of its parent with a 220-pixel top margin. The
        /// cast fails if the button's layout parameters are not RelativeLayout ones.
        /// </summary>
        private void MoveFindMeButton()
        {
            var locationButton = ((Android.Views.View)Control.FindViewById(1).Parent).FindViewById(2);
            var rlp = (Android.Widget.RelativeLayout.LayoutParams)locationButton.LayoutParameters;

            rlp.AddRule(LayoutRules.AlignParentTop, 0);
            rlp.AddRule(LayoutRules.AlignParentTop, -1);

            rlp.SetMargins(0, 220, 0, 0);
        }

        private void MapViewOnDraggingMarkerEnded(object sender, GoogleMap.MarkerDragEndEventArgs e)
        {
            // The dropped position is sent back to the element as MarkerPosition.
            var position = e.Marker.Position;
            ((CustomMap)Element).MarkerPosition = new ApiLatLng(position.Latitude, position.Longitude);
        }

        /// <summary>
        /// Finds the site's marker through its pin index and makes it draggable with a red icon, or
        /// fixed with its normal icon. The pin is matched by Id, since a refresh of the zone (the
        /// tap on the marker moves the camera) gives new affaire objects.
        /// </summary>
        private async void CustomMapOnMoveAffaireEvent(IAffairePartial affairePartial, bool move)
        {
            var pin = _pins?.FirstOrDefault(x => x.AffairePartial?.Id == affairePartial?.Id);
            if (pin == null) return;

            var index = _pins.IndexOf(pin);
            foreach (var marker in _affaireMarkers)
            {
                // Tag holds the pin index set in AddAffaireMarker.
                var i = (int)marker.Tag;
                if (index != i) continue;

                marker.Draggable = move;
                if (move)
                {
                    marker.SetIcon(await AffaireMarkerUtil.GetRedBitmapDescriptor(_context));
                }
                else
                {
                    marker.SetIcon(await AffaireMarkerUtil.GetAffaireMarkerBitmapDescriptor(_context, affairePartial));
                }

                // Only the first marker with the matching index is changed.
                return;
            }
        }

        private void MapViewOnCameraIdle(object sender, EventArgs e)
        {
            var renderer = (CustomMap)Element;
            // The zone combines the visible bounds and the zoom, and old is the zone stored at the
            // previous change.
            var old = renderer.MapZone;

            var zoom = _mapView.CameraPosition.Zoom;
            var zone = new MapZone(GetApiLatLngBounds(), zoom);
            // A camera that settles on an unchanged zone writes nothing and raises no event.
            if (zone.Equals(old)) return;

            renderer.MapZone = zone;

            var latLng = _mapView.CameraPosition.Target;
            var apiLatLng = new ApiLatLng(latLng.Latitude, latLng.Longitude);
            renderer.MapPosition = new MapPosition(apiLatLng, zoom);

            // Raised after both MapZone and MapPosition are set, so handlers see the new values.
            renderer.RaiseMapZoneUpdated(zone);
        }

        private void MapViewOnMarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            // The tag is parsed from its string form; cluster and affaire markers both carry the
            // pin index.
            var index = int.Parse(e.Marker.Tag.ToString());
            var pin = _pins[index];
            var affaire = pin.AffairePartial;

            if (affaire != null)
            {
                _selectedAffaire = affaire;
                _selectedMarker = e.Marker;

                // Null coordinates become 0 through GetValueOrDefault, and the current zoom is
                // kept.
                MoveCamera(affaire.Lat.GetValueOrDefault(),
                    affaire.Lng.GetValueOrDefault(),
                    _mapView.CameraPosition.Zoom, animate: true);
                ((CustomMap)Element).RaiseAffaireSelected(affaire);
            }
            else
            {
                _selectedAffaire = null;

                var camera = _mapView.CameraPosition;
                var cluster = pin.AffaireCluster;
                // A cluster with content is selected and centered; an empty one is zoomed into
                // instead.
                if (cluster.Content.Any())
                {
                    var renderer = (CustomMap)Element;
                    // When the same cluster is tapped again, it is cleared first so that the next
                    // assignment changes the value rather than repeating it.
                    if (renderer.SelectedAffaireCluster == cluster) renderer.SelectedAffaireCluster = null;
                    renderer.SelectedAffaireCluster = cluster;

                    MoveCamera(cluster.Latitude, cluster.Longitude, camera.Zoom, animate: true);
                }
                else
                {
                    // Each tap adds 1.075 zoom levels. From zoom 22 the result 23.075 is above 23,
                    // so nothing moves, while from 21.5 the camera goes to 22.575.
                    var zoom = camera.Zoom + 1.075f;
                    if (zoom > 23f) return;
                    MoveCamera(cluster.Latitude, cluster.Longitude, zoom, animate: true);
                }
            }
        }

        private void MapViewOnInfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            // A marker whose index is past the current pin list gives null and is ignored.
            var affaire = GetAffairePinFromMarker(e.Marker)?.AffairePartial;
            if (affaire != null) ((CustomMap)Element).RaiseAffaireSelected(affaire);
        }

        private async Task UpdatePinsLocation()
        {
            await _pinUpdateSemaphore.WaitAsync();
            try
            {
                // Checked after taking the semaphore, so a call made before the map is ready just
                // releases it.
                if (!(Element is CustomMap map) || _mapView == null)
                    return;

                // Must be read before Clear removes the old marker.
                _reopenInfo = _selectedMarker?.IsInfoWindowShown ?? false;
                
                // Clear removes every marker of both kinds, so each rebuild starts from an empty
                // map.
                _mapView.Clear();
                _affaireMarkers = new List<Marker>();
                // With no CustomPins the map stays empty and _pins keeps its previous list.
                if (map.CustomPins == null) return;

                var pins = map.CustomPins.ToList();
                _pins = pins;

                // A pin can add a cluster marker, an affaire marker or both. AddAffaireMarker is
                // awaited, so markers are added in pin order.
                foreach (var pin in pins)
                {
                    AddClusterMarker(pin, pins);
                    await AddAffaireMarker(pin, pins);
                }
            }
            finally
            {
                _pinUpdateSemaphore.Release();
            }
        }

        private void AddClusterMarker(AffairePin pin, IList<AffairePin> pins)
        {
            var cluster = pin.AffaireCluster;
            if (cluster == null) return;

            var size = cluster.Size;
            // The options are disposed when the method ends, after AddMarker has used them.
            using var markerOptions = new MarkerOptions();

            markerOptions
                .SetIcon(_clusterIconGenerator.Generate(size))
                .SetPosition(new LatLng(cluster.Latitude, cluster.Longitude))
                .SetSnippet(null);
            var marker = NativeMap.AddMarker(markerOptions);

            if (marker == null) return;
            // IndexOf gives the pin's position in the list being rebuilt, which is the same list
            // stored in _pins.
            marker.Tag = pins.IndexOf(pin);
        }

        private async Task AddAffaireMarker(AffairePin pin, List<AffairePin> pins)
        {
            var affairePartial = pin.AffairePartial;
            // Pins that lack either coordinate get no affaire marker.
            if (affairePartial is not { Lat: { } } || affairePartial.Lng == null) return;

            using var markerOptions = await AffaireMarkerUtil.GetMarkerForAffaire(_context, pin.AffairePartial);
            if (markerOptions == null) return;

            var marker = NativeMap?.AddMarker(markerOptions);
            if (marker == null) return;

            marker.Tag = pins.IndexOf(pin);
            marker.Snippet = markerOptions.Snippet;

            _affaireMarkers.Add(marker);

            // Reopens the info window on the new marker for the previously selected affaire,
            // matched by Id, and makes that marker the selected one.
            if (_reopenInfo && _selectedAffaire != null && _selectedAffaire.Id == affairePartial.Id)
            {
                marker.ShowInfoWindow();
                _selectedMarker = marker;
            }
        }

        private void MoveCamera(MapPosition mapPosition)
        {
            // A null position is ignored, and this overload never animates.
            if (mapPosition == null) return;

            var apiLatLng = mapPosition.ApiLatLng;
            MoveCamera(apiLatLng.Latitude, apiLatLng.Longitude, mapPosition.Zoom);
        }

        private void MoveCamera(double latitude, double longitude, float zoom, bool animate = false)
        {
            CameraUpdate cameraPosition = CameraUpdateFactory.NewCameraPosition(
                CameraPosition.FromLatLngZoom(new LatLng(latitude, longitude), zoom));

            // Marker taps animate the camera; property and layout moves jump straight to the
            // position.
            if (animate)
                _mapView.AnimateCamera(cameraPosition);
            else
                _mapView.MoveCamera(cameraPosition);
        }

        private ApiLatLngBounds GetApiLatLngBounds()
        {
            // The near-left and far-right corners of the visible region become the two corners of
            // the bounds.
            var bounds = _mapView.Projection.VisibleRegion;
            var left = bounds.NearLeft;
            var right = bounds.FarRight;

            return new ApiLatLngBounds(
                new ApiLatLng(left.Latitude, left.Longitude),
                new ApiLatLng(right.Latitude, right.Longitude));
        }

        private AffairePin GetAffairePinFromMarker(Marker marker)
        {
            var index = int.Parse(marker.Tag.ToString());
            // Returns null when the tag points past the current pin list.
            return index >= _pins.Count ? null : _pins[index];
        }
    }
}
