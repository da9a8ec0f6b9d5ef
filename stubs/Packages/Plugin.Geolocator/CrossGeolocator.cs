// Stand-in for Plugin.Geolocator (package Xam.Plugin.Geolocator, not served here): the device's
// position comes from DRALAVIA_GPS ("lat,lng", invariant culture), else Paris.
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static bool IsSupported => true;

        public static DeviceGeolocator Current { get; } = new DeviceGeolocator();
    }

    public class DeviceGeolocator
    {
        public bool IsGeolocationAvailable => true;

        public bool IsGeolocationEnabled => true;

        public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) =>
            Task.FromResult(Read());

        public Task<Position> GetLastKnownLocationAsync() => Task.FromResult(Read());

        private static Position Read()
        {
            var parts = (Environment.GetEnvironmentVariable("DRALAVIA_GPS") ?? "48.8566,2.3522").Split(',');
            return new Position(double.Parse(parts[0], CultureInfo.InvariantCulture),
                                double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}
