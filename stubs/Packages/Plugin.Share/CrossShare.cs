// Stand-in for Plugin.Share (package Plugin.Share, not served here): the stand-in device keeps
// what it was asked to open.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static DeviceShare Current { get; } = new DeviceShare();
    }

    public class DeviceShare
    {
        private readonly List<string> _opened = new List<string>();

        public IReadOnlyList<string> OpenedUrls
        {
            get { lock (_opened) return _opened.ToArray(); }
        }

        public Task<bool> OpenBrowser(string url, BrowserOptions options = null)
        {
            lock (_opened) _opened.Add(url);
            return Task.FromResult(true);
        }
    }
}
