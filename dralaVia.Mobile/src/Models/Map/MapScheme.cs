/*
 * Static catalogue of external navigation apps that a destination can be handed to. Each entry
 * gives a display name, an icon resource path, a URL scheme prefix, a template with two
 * placeholders for the coordinate pair, and the platforms it applies to.
 */
using System.Collections.Generic;

namespace dralaVia.Mobile.Models.Map
{
    public class MapScheme
    {
        /// <summary>
        /// Here and Google Map each have separate iOS and Android entries with different schemes,
        /// while Waze has one entry for both. Filtering All by one platform therefore gives at most
        /// one entry per application.
        /// </summary>
        public static readonly IReadOnlyList<MapScheme> All = new List<MapScheme>
        {
            new MapScheme
            {
                Application = MapApplication.Apple,
                Name = "Apple Plans",
                BaseScheme = "maps://",
                FullScheme = "maps://?daddr={0},{1}",
                IconPath = "dralaVia.Mobile.Images.icon-ApplePlans.png",
                Platform = DevicePlatform.Ios
            },
            new MapScheme
            {
                Application = MapApplication.Waze,
                Name = "Waze",
                BaseScheme = "waze://",
                FullScheme = "waze://?ll={0},{1}&navigate=yes",
                IconPath = "dralaVia.Mobile.Images.icon-Waze.png",
                Platform = DevicePlatform.Android |DevicePlatform.Ios
            },
            new MapScheme
            {
                Application = MapApplication.HereMaps,
                Name = "Here",
                BaseScheme = "here-route://",
                FullScheme =  "here-route://mylocation/{0},{1}",
                IconPath = "dralaVia.Mobile.Images.icon-HereMaps.png",
                Platform = DevicePlatform.Ios
            },
            new MapScheme
            {
                Application = MapApplication.HereMaps,
                Name = "Here",
                BaseScheme = "here.directions://",
                FullScheme = "here.directions://v1.0/mylocation/{0},{1}?ref=belvaRix&m=d",
                IconPath = "dralaVia.Mobile.Images.icon-HereMaps.png",
                Platform = DevicePlatform.Android
            },
            new MapScheme
            {
                Application = MapApplication.GoogleMap,
                Name = "Google Map",
                BaseScheme = "comgooglemaps://",
                FullScheme = "comgooglemaps://?daddr={0},{1}&directionsmode=driving",
                IconPath = "dralaVia.Mobile.Images.icon-GoogleMaps.png",
                Platform = DevicePlatform.Ios
            },
            new MapScheme
            {
                Application = MapApplication.GoogleMap,
                Name = "Google Map",
                BaseScheme = "google.navigation:",
                FullScheme = "google.navigation:q={0},{1}",
                IconPath = "dralaVia.Mobile.Images.icon-GoogleMaps.png",
                Platform = DevicePlatform.Android
            }
        };

        public MapApplication Application { get; set; }
        public string Name { get; set; }
        public string BaseScheme { get; set; }
        /// <summary>
        /// A composite format string; in every entry {0} and {1} are separated by a comma.
        /// </summary>
        public string FullScheme { get; set; }
        public string IconPath { get; set; }
        /// <summary>
        /// A flags value: Waze uses Android | Ios, so a test for one platform must check the bit
        /// rather than compare for equality.
        /// </summary>
        public DevicePlatform Platform { get; set; }
    }
}
