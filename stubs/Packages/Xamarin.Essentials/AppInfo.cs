// Stand-in for Xamarin.Essentials.AppInfo (the package's netstandard build throws).
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        /// <summary>The app's version name; the host may set it, else the entry assembly's version.</summary>
        public static string VersionString { get; set; } =
            Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";
    }
}
