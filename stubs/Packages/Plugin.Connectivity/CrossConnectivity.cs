// Stand-in for Plugin.Connectivity (package Xam.Plugin.Connectivity, not served here): the device's
// network state, connected over WiFi until the host or a test sets it otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static DeviceConnectivity Current { get; } = new DeviceConnectivity();
    }

    public class DeviceConnectivity
    {
        private ConnectionType[] _types = { ConnectionType.WiFi };

        public bool IsConnected => _types.Length > 0;

        public IEnumerable<ConnectionType> ConnectionTypes => _types;

        public event ConnectivityChangedEventHandler ConnectivityChanged;

        /// <summary>Sets the active connections (none: offline) and raises ConnectivityChanged when it changes.</summary>
        public void Set(params ConnectionType[] types)
        {
            types = types ?? new ConnectionType[0];
            if (types.SequenceEqual(_types)) return;
            _types = types;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
        }
    }
}
