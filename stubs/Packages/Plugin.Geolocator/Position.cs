// Stand-in for Plugin.Geolocator.Abstractions.Position (package Xam.Plugin.Geolocator, not served here).
namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
