/*
 * Stores a latitude/longitude pair in degrees. It measures great-circle distance in kilometres
 * with the spherical law of cosines, using an earth radius of 6371 km.
 */
using belvaRix.Contracts.Interfaces;
using Xamarin.Forms;

namespace dralaVia.Mobile.Helpers
{
    using System;

    public class GpsPosition
    {
        public double Latitude { get; private set; }

        public double Longitude { get; private set; }

        public GpsPosition(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public GpsPosition(IAffaireMinimum affaire)
        {
            // Missing coordinates become 0, which places the position on the equator at the prime
            // meridian.
            Latitude = affaire.Lat.GetValueOrDefault();
            Longitude = affaire.Lng.GetValueOrDefault();
        }

        public double DistanceTo(GpsPosition targetCoordinates)
        {
            return DistanceBetweenPlaces(targetCoordinates);
        }

        /// <summary>
        /// Spherical law of cosines.
        /// </summary>
        public double DistanceBetweenPlaces(GpsPosition target)
        {
            const double R = 6371; // Rayon de la terre. (En km)

            var sinLat1 = Math.Sin(ToRadian(Latitude));
            var sinLat2 = Math.Sin(ToRadian(target.Latitude));

            var cosLat1 = Math.Cos(ToRadian(Latitude));
            var cosLat2 = Math.Cos(ToRadian(target.Latitude));

            var cosDeltaLon = Math.Cos(ToRadian(Longitude) - ToRadian(target.Longitude));

            // Clamping to [-1, 1] stops floating-point rounding from pushing the cosine just out
            // of range, where Acos would return NaN. Example: two points on the equator one degree
            // apart give acos(cos 1°) ≈ 0.01745 rad, about 111.2 km.
            var distanceRadian = Math.Acos(Math.Max(-1, Math.Min(1, sinLat1 * sinLat2 + cosLat1 * cosLat2 * cosDeltaLon)));

            return R * distanceRadian;
        }

        private static double ToRadian(double deg)
        {
            return Math.PI * deg / 180;
        }
    }
}
