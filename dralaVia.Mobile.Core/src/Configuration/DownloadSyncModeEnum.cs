namespace dralaVia.Mobile.Core.Configuration
{
    /// <summary>
    /// Network condition under which files are downloaded in the background.
    /// </summary>
    public enum DownloadSyncModeEnum
    {
        None = 0,
        AnyNetwork = 1,
        WifiOnly = 2
    }
}
