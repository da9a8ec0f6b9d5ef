// Part of the Xamarin.Essentials stand-in (device side of the package, not usable here): where the
// stand-in device keeps its files.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    internal static class DeviceFolder
    {
        /// <summary>DRALAVIA_DEVICE_DIR, else a folder in the temp dir; created on first use.</summary>
        public static string FilePath(string name)
        {
            var dir = Environment.GetEnvironmentVariable("DRALAVIA_DEVICE_DIR");
            if (string.IsNullOrWhiteSpace(dir)) dir = Path.Combine(Path.GetTempPath(), "dralavia-device");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }
    }
}
