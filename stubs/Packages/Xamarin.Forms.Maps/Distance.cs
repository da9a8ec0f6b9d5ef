// Stand-in for Xamarin.Forms.Maps.Distance (package Xamarin.Forms.Maps, not served here).
namespace Xamarin.Forms.Maps
{
    public struct Distance
    {
        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000.0);
    }
}
