// Stand-in for Xamarin.Essentials.WebAuthenticator (the package's netstandard build throws). It
// opens the sign-in page through Launcher.OpenUri and waits for the browser to come back on the
// callback scheme: the Android stand-in's WebAuthenticatorCallbackActivity calls OnResume with the
// callback URI; Cancel (the user going back) makes the wait throw TaskCanceledException.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class WebAuthenticator
    {
        private static readonly object Gate = new object();
        private static TaskCompletionSource<WebAuthenticatorResult> _pending;
        private static Uri _callbackUrl;

        public static async Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            if (url == null) throw new ArgumentNullException(nameof(url));
            if (callbackUrl == null) throw new ArgumentNullException(nameof(callbackUrl));

            var tcs = new TaskCompletionSource<WebAuthenticatorResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            TaskCompletionSource<WebAuthenticatorResult> previous;
            lock (Gate)
            {
                previous = _pending;
                _pending = tcs;
                _callbackUrl = callbackUrl;
            }
            // A new sign-in replaces one still waiting.
            previous?.TrySetCanceled();

            if (!await Launcher.TryOpenAsync(url).ConfigureAwait(false))
            {
                lock (Gate)
                {
                    if (_pending == tcs) _pending = null;
                }
                throw new InvalidOperationException("No browser could open " + url);
            }

            return await tcs.Task.ConfigureAwait(false);
        }

        /// <summary>
        /// The browser came back on callbackUri: completes the waiting sign-in when the scheme is the
        /// expected one. False when nothing waits for it.
        /// </summary>
        public static bool OnResume(Uri callbackUri)
        {
            TaskCompletionSource<WebAuthenticatorResult> tcs;
            lock (Gate)
            {
                tcs = _pending;
                if (tcs == null || callbackUri == null
                    || !string.Equals(callbackUri.Scheme, _callbackUrl.Scheme, StringComparison.OrdinalIgnoreCase))
                    return false;
                _pending = null;
            }
            return tcs.TrySetResult(new WebAuthenticatorResult(callbackUri));
        }

        /// <summary>The user left the browser without signing in.</summary>
        public static void Cancel()
        {
            TaskCompletionSource<WebAuthenticatorResult> tcs;
            lock (Gate)
            {
                tcs = _pending;
                _pending = null;
            }
            tcs?.TrySetCanceled();
        }
    }
}
