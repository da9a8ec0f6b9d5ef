// Stand-in for Plugin.Share.Abstractions (package Plugin.Share, not served here).
namespace Plugin.Share.Abstractions
{
    /// <summary>How the browser is shown; the stand-in device has nothing to set.</summary>
    public class BrowserOptions
    {
    }
}
