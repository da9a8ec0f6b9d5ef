// Stand-in for Xamarin.Forms.Maps.MapSpan (package Xamarin.Forms.Maps, not served here).
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>A region of the map: a center and its height and width in degrees.</summary>
    public sealed class MapSpan
    {
        private const double EarthRadiusMeters = 6371000.0;

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 0), 90);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 0), 180);
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        /// <summary>The span that shows a circle of the given radius around the center.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            var latDegrees = radius.Meters / EarthRadiusMeters * 180.0 / Math.PI;
            var lngDegrees = latDegrees / Math.Cos(center.Latitude * Math.PI / 180.0);
            return new MapSpan(center, 2 * latDegrees, 2 * lngDegrees);
        }
    }
}
