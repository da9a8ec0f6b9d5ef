// Stand-in for Xamarin.Forms.Maps.Android (FormsMaps.Init and the Google map renderer). The renderer puts a
// MapView under the Forms Map, hands the GoogleMap to OnMapReady, moves the camera for Map.MoveToRegion
// (the "MapMoveToRegion" message) and reports the shown region back with Map.SetVisibleRegion.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using FormsMap = Xamarin.Forms.Maps.Map;

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        public static Context Context { get; private set; }

        public static void Init(Context context, Bundle bundle)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<FormsMap, MapView>, IOnMapReadyCallback
    {
        protected GoogleMap NativeMap;

        public MapRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<FormsMap> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement != null)
                MessagingCenter.Unsubscribe<FormsMap, MapSpan>(this, FormsMap.MoveToRegionMessage);
            if (e.NewElement == null)
                return;
            if (Control == null)
            {
                SetNativeControl(new MapView(Context));
                Control.GetMapAsync(this);
            }
            MessagingCenter.Subscribe<FormsMap, MapSpan>(this, FormsMap.MoveToRegionMessage, (map, span) => MoveToRegion(span), e.NewElement);
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap map)
        {
            NativeMap = map;
            OnMapReady(map);
        }

        protected virtual void OnMapReady(GoogleMap map)
        {
            if (map == null)
                return;
            map.CameraIdle += (s, e) => UpdateVisibleRegion();
            if (Element?.LastMoveToRegion != null)
                MoveToRegion(Element.LastMoveToRegion);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            if (changed && NativeMap != null)
                UpdateVisibleRegion();
        }

        /// <summary>Centres the camera on the span at the largest zoom that shows all of it.</summary>
        void MoveToRegion(MapSpan span)
        {
            if (NativeMap == null || span == null)
                return;
            var metrics = Resources.DisplayMetrics;
            double wDp = (Width > 0 ? Width : metrics.WidthPixels) / metrics.Density;
            double hDp = (Height > 0 ? Height : metrics.HeightPixels) / metrics.Density;
            double Mercator(double lat) => Math.Log(Math.Tan(Math.PI / 4 + Math.Max(-85, Math.Min(85, lat)) * Math.PI / 360)) / (2 * Math.PI);
            var lat0 = span.Center.Latitude;
            var ySpan = Math.Abs(Mercator(lat0 + span.LatitudeDegrees / 2) - Mercator(lat0 - span.LatitudeDegrees / 2));
            var zoomX = Math.Log(360 * wDp / (256 * Math.Max(span.LongitudeDegrees, 1e-9)), 2);
            var zoomY = Math.Log(hDp / (256 * Math.Max(ySpan, 1e-12)), 2);
            var target = new LatLng(span.Center.Latitude, span.Center.Longitude);
            NativeMap.MoveCamera(CameraUpdateFactory.NewCameraPosition(CameraPosition.FromLatLngZoom(target, (float)Math.Min(zoomX, zoomY))));
        }

        void UpdateVisibleRegion()
        {
            if (NativeMap == null || Element == null)
                return;
            var region = NativeMap.Projection.VisibleRegion;
            var camera = NativeMap.CameraPosition;
            var latDegrees = Math.Abs(region.FarRight.Latitude - region.NearLeft.Latitude);
            var lngDegrees = Math.Abs(region.FarRight.Longitude - region.NearLeft.Longitude);
            Element.SetVisibleRegion(new MapSpan(new Position(camera.Target.Latitude, camera.Target.Longitude), latDegrees, lngDegrees));
        }
    }
}
