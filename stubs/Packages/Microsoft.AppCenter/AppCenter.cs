// Stand-in for Microsoft.AppCenter.AppCenter (package Microsoft.AppCenter, not served here): there
// is no AppCenter service to report to; Start only notes that it was called.
using System;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static bool Configured { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
        }
    }
}
