/*
 * Extension that decides whether the current connectivity satisfies a download sync mode.
 */
using dralaVia.Mobile.Core.Configuration;

namespace dralaVia.Mobile.Core.Network
{
    public static class ConnectivityServiceMixins
    {
        public static bool IsNetworkCriteraMet(this IConnectivityService svc, DownloadSyncModeEnum d)
        {
            if (svc == null)
                return false;

            // AnyNetwork needs any connection, and WifiOnly also needs the WiFi state; a null
            // service or any other mode gives false.
            switch (d)
            {
                case DownloadSyncModeEnum.AnyNetwork:
                    return svc.IsConnected;
                case DownloadSyncModeEnum.WifiOnly:
                    return svc.IsConnected && svc.State == ConnectivityState.WiFi;
                default:
                    return false;
            }
        }
    }
}
