// Stand-in for Microsoft.AppCenter.Crashes.Crashes (package Microsoft.AppCenter.Crashes, not served
// here): errors are kept in a list instead of being sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        private static readonly List<KeyValuePair<Exception, IDictionary<string, string>>> _errors =
            new List<KeyValuePair<Exception, IDictionary<string, string>>>();

        public static IReadOnlyList<KeyValuePair<Exception, IDictionary<string, string>>> TrackedErrors
        {
            get { lock (_errors) return _errors.ToArray(); }
        }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            lock (_errors) _errors.Add(new KeyValuePair<Exception, IDictionary<string, string>>(exception, properties));
        }
    }
}
