using dralaVia.Mobile.Core.Configuration;

namespace dralaVia.Mobile.Core.Network
{
    public static class ConnectivityServiceMixins
    {
        /// <summary>
        /// A null service counts as not connected. Mobile mode accepts any connection, WiFi mode
        /// needs a Wi-Fi state, other modes never pass.
        /// </summary>
        public static bool IsNetworkCriteraMet(this IConnectivityService svc, DownloadSyncModeEnum d)
        {
            if (svc == null)
                return false;

            switch (d)
            {
                case DownloadSyncModeEnum.Mobile:
                    return svc.IsConnected;
                case DownloadSyncModeEnum.WiFi:
                    return svc.IsConnected && svc.State == ConnectivityState.Wifi;
                default:
                    return false;
            }
        }
    }
}
