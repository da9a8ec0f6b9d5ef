// Stand-in for the Google Play services bindings (Xamarin.GooglePlayServices.Maps) and for the
// cluster icon generator of the maps utility library. A GoogleMap here keeps its markers, camera and
// settings and computes the visible region (Web Mercator, 256 dp tiles) from the camera and the view size;
// it draws nothing. The host taps markers and info windows through ClickMarker / ClickInfoWindow / DragMarker.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>The map view; its controls hold the "my location" button (id 2) beside the view with id 1.</summary>
    public class MapView : Android.Widget.FrameLayout
    {
        GoogleMap _map;

        public MapView(Android.Content.Context context) : base(context)
        {
            var controls = new Android.Widget.RelativeLayout(context);
            controls.AddView(new Android.Views.View(context) { Id = 1 });
            var locationButton = new Android.Widget.RelativeLayout.LayoutParams(
                Android.Views.ViewGroup.LayoutParams.WrapContent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            locationButton.AddRule(Android.Widget.LayoutRules.AlignParentTop, -1);
            locationButton.AddRule(Android.Widget.LayoutRules.AlignParentRight, -1);
            controls.AddView(new Android.Widget.Button(context) { Id = 2 }, locationButton);
            AddView(controls);
        }

        /// <summary>The map once asked for (the host's touch reaches its markers through it).</summary>
        public GoogleMap Map => _map;

        /// <summary>The map is handed to the callback on the main thread once ready.</summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            _map ??= new GoogleMap(this);
            Android.OS.Looper.MainLooper.Post(() => callback.OnMapReady(_map));
        }
    }

    public sealed class GoogleMap : Java.Lang.Object
    {
        readonly MapView _view;
        readonly List<Marker> _markers = new List<Marker>();
        float _minZoom = 2f, _maxZoom = 21f;

        internal GoogleMap(MapView view)
        {
            _view = view;
        }

        public bool MyLocationEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        public CameraPosition CameraPosition { get; private set; } = CameraPosition.FromLatLngZoom(new LatLng(0, 0), 2f);

        public IReadOnlyList<Marker> Markers => _markers;

        internal IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public event EventHandler CameraIdle;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;
        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<MarkerDragEndEventArgs> MarkerDragEnd;

        public void SetMinZoomPreference(float minZoomPreference) => _minZoom = minZoomPreference;

        public void SetMaxZoomPreference(float maxZoomPreference) => _maxZoom = maxZoomPreference;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, options);
            _markers.Add(marker);
            return marker;
        }

        public void Clear()
        {
            foreach (var m in _markers)
                m.HideInfoWindow();
            _markers.Clear();
        }

        internal void Remove(Marker marker) => _markers.Remove(marker);

        public void MoveCamera(CameraUpdate update)
        {
            var p = update.Position;
            CameraPosition = new CameraPosition(p.Target, Math.Min(Math.Max(p.Zoom, _minZoom), _maxZoom), p.Tilt, p.Bearing);
            Android.OS.Looper.MainLooper.Post(() => CameraIdle?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>No animation here: the camera is where it would end.</summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public Projection Projection
        {
            get
            {
                var metrics = Android.Content.Res.Resources.Shared.DisplayMetrics;
                double w = _view.Width > 0 ? _view.Width : metrics.WidthPixels;
                double h = _view.Height > 0 ? _view.Height : metrics.HeightPixels;
                var world = 256 * Math.Pow(2, CameraPosition.Zoom) * metrics.Density;
                var cx = (CameraPosition.Target.Longitude + 180) / 360 * world;
                var lat = CameraPosition.Target.Latitude * Math.PI / 180;
                var cy = (1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2 * world;
                LatLng At(double x, double y) => new LatLng(
                    Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / world))) * 180 / Math.PI,
                    x / world * 360 - 180);
                return new Projection(new VisibleRegion(
                    At(cx - w / 2, cy + h / 2), At(cx + w / 2, cy + h / 2), At(cx - w / 2, cy - h / 2), At(cx + w / 2, cy - h / 2)));
            }
        }

        /// <summary>A tap on the marker: the app's handler, else the default (info window, camera on the marker).</summary>
        public void ClickMarker(Marker marker)
        {
            var e = new MarkerClickEventArgs(true, marker);
            MarkerClick?.Invoke(this, e);
            if (MarkerClick == null || !e.Handled)
            {
                marker.ShowInfoWindow();
                MoveCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(marker.Position, CameraPosition.Zoom, 0, 0)));
            }
        }

        public void ClickInfoWindow(Marker marker) => InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));

        /// <summary>A long press and drag of a draggable marker to a new position.</summary>
        public void DragMarker(Marker marker, LatLng to)
        {
            if (!marker.Draggable)
                return;
            marker.Position = to;
            MarkerDragEnd?.Invoke(this, new MarkerDragEndEventArgs(marker));
        }

        public interface IInfoWindowAdapter : Android.Runtime.IJavaObject
        {
            Android.Views.View GetInfoContents(Marker marker);
            Android.Views.View GetInfoWindow(Marker marker);
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(bool handled, Marker marker)
            {
                Handled = handled;
                Marker = marker;
            }

            public bool Handled { get; set; }
            public Marker Marker { get; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public class MarkerDragEndEventArgs : EventArgs
        {
            public MarkerDragEndEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        internal UiSettings() { }

        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; } = true;
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position) { Position = position; }

        internal CameraPosition Position { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(cameraPosition);
    }

    public sealed class Projection : Java.Lang.Object
    {
        internal Projection(VisibleRegion visibleRegion) { VisibleRegion = visibleRegion; }

        public VisibleRegion VisibleRegion { get; }
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude + 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public sealed class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target ?? throw new ArgumentNullException(nameof(target));
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }

        public static CameraPosition FromLatLngZoom(LatLng target, float zoom) => new CameraPosition(target, zoom, 0, 0);
    }

    public sealed class VisibleRegion : Java.Lang.Object
    {
        public VisibleRegion(LatLng nearLeft, LatLng nearRight, LatLng farLeft, LatLng farRight)
        {
            NearLeft = nearLeft;
            NearRight = nearRight;
            FarLeft = farLeft;
            FarRight = farRight;
        }

        public LatLng NearLeft { get; }
        public LatLng NearRight { get; }
        public LatLng FarLeft { get; }
        public LatLng FarRight { get; }
    }

    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Android.Graphics.Bitmap bitmap, string label = null)
        {
            Bitmap = bitmap;
            Label = label;
        }

        internal Android.Graphics.Bitmap Bitmap { get; }

        /// <summary>Text drawn on the icon (cluster size), if any.</summary>
        public string Label { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) =>
            new BitmapDescriptor(image ?? throw new ArgumentNullException(nameof(image)));
    }

    public sealed class MarkerOptions : Java.Lang.Object
    {
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public LatLng Position { get; private set; }

        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
    }

    public sealed class Marker : Java.Lang.Object
    {
        static int _lastId;
        readonly GoogleMap _map;

        internal Marker(GoogleMap map, MarkerOptions options)
        {
            _map = map;
            Id = "m" + _lastId++;
            Position = options.Position ?? throw new ArgumentException("Position must be specified");
            Title = options.Title;
            Snippet = options.Snippet;
            Icon = options.Icon;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool Draggable { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public bool IsInfoWindowShown { get; private set; }

        /// <summary>The view the info window adapter gave while the window is shown.</summary>
        public Android.Views.View InfoWindow { get; private set; }

        public void SetIcon(BitmapDescriptor icon) => Icon = icon;

        /// <summary>Shows this marker's window (closing any other), built by the map's info window adapter.</summary>
        public void ShowInfoWindow()
        {
            foreach (var other in _map.Markers)
                if (other != this)
                    other.HideInfoWindow();
            var adapter = _map.InfoWindowAdapter;
            InfoWindow = adapter?.GetInfoWindow(this) ?? adapter?.GetInfoContents(this);
            IsInfoWindowShown = InfoWindow != null || Title != null;
        }

        public void HideInfoWindow()
        {
            InfoWindow = null;
            IsInfoWindowShown = false;
        }

        public void Remove()
        {
            HideInfoWindow();
            _map.Remove(this);
        }
    }
}

namespace Maps.Utility.Droid.Ui
{
    /// <summary>Builds the round cluster icon showing how many items a cluster holds.</summary>
    public class ClusterIconGenerator
    {
        readonly float _density;

        public ClusterIconGenerator(Android.Content.Context context)
        {
            _density = context.Resources.DisplayMetrics.Density;
        }

        public BitmapDescriptor Generate(int size)
        {
            var text = size.ToString();
            var diameter = (int)Math.Ceiling((32 + 8 * Math.Max(0, text.Length - 2)) * _density);
            return new BitmapDescriptor(new Android.Graphics.Bitmap(diameter, diameter), text);
        }
    }
}
