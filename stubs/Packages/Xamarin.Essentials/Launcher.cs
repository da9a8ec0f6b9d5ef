// Stand-in for Xamarin.Essentials.Launcher (the package's netstandard build throws). The device
// side (stubs/Android or the host) sets OpenUri: it opens a URI in the browser or the app that
// handles it and tells whether one did. WebAuthenticator opens its sign-in page through it too.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>Opens the URI on the device; true when something handled it. Unset: nothing can open anything.</summary>
        public static Func<Uri, Task<bool>> OpenUri { get; set; }

        public static Task<bool> TryOpenAsync(string uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            return TryOpenAsync(new Uri(uri));
        }

        public static async Task<bool> TryOpenAsync(Uri uri)
        {
            var open = OpenUri;
            return open != null && await open(uri).ConfigureAwait(false);
        }
    }
}
