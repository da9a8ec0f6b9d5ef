// Stand-in for Xamarin.Essentials.WebAuthenticatorResult (the package's netstandard build throws):
// the parameters of the callback URI's query and fragment.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(Uri callbackUri)
        {
            Add(callbackUri.Query);
            Add(callbackUri.Fragment);
        }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        private void Add(string part)
        {
            foreach (var pair in part.TrimStart('?', '#').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                Properties[key] = eq < 0 ? null : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
        }
    }
}
