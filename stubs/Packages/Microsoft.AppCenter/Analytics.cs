// Stand-in for Microsoft.AppCenter.Analytics.Analytics (package Microsoft.AppCenter.Analytics, not
// served here): events are kept in a list instead of being sent.
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        private static readonly List<KeyValuePair<string, IDictionary<string, string>>> _events =
            new List<KeyValuePair<string, IDictionary<string, string>>>();

        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents
        {
            get { lock (_events) return _events.ToArray(); }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (_events) _events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
        }
    }
}
