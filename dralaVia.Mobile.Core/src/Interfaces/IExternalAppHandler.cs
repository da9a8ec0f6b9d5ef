namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// Opens another app on the device through its URI (e.g. erc://...); false when no app
    /// handles it.
    /// </summary>
    public interface IExternalAppHandler
    {
        bool LaunchExternalApp(string uri);
    }
}
