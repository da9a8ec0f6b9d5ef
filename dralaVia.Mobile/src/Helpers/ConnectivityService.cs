/*
 * Wraps the cross-platform connectivity plugin behind IConnectivityService. Connection status and
 * change events pass straight through from the plugin, and the plugin's list of active connection
 * types is reduced to a single state value.
 */
using System;
using System.Linq;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using dralaVia.Mobile.Core.Network;

namespace dralaVia.Mobile.Helpers
{
    public class ConnectivityService: IConnectivityService
    {
        public ConnectivityService()
        {
            CrossConnectivity.Current.ConnectivityChanged += (s, e) => ConnectivityChanged?.Invoke(s, e);
        }

        public bool IsConnected => CrossConnectivity.Current.IsConnected;

        public ConnectivityState State
        {
            get
            {
                var types = CrossConnectivity.Current.ConnectionTypes;

                if (types == null || types.Any() == false) return ConnectivityState.None;

                // Any non-empty list without WiFi counts as Cellular, whatever the other
                // connection types are.
                return types.Contains(ConnectionType.WiFi) ? ConnectivityState.WiFi : ConnectivityState.Cellular;
            }
        }

        public event EventHandler ConnectivityChanged;
    }
}
