// Stand-in for Xamarin.Forms.Maps.Position (package Xamarin.Forms.Maps, not served here).
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>A point on the globe; latitude is clamped to [-90, 90], longitude wrapped to [-180, 180].</summary>
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            var lng = (longitude + 180.0) % 360.0;
            Longitude = (lng < 0 ? lng + 360.0 : lng) - 180.0;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }
}
