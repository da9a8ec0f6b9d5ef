using System;

namespace dralaVia.Mobile.Core.Network
{
    /// <summary>
    /// Kind of network the device is on.
    /// </summary>
    public enum ConnectivityState
    {
        None,
        WiFi,
        Cellular
    }

    /// <summary>
    /// Network state of the device (the mobile ConnectivityService implements it over
    /// Plugin.Connectivity).
    /// </summary>
    public interface IConnectivityService
    {
        bool IsConnected { get; }
        ConnectivityState State { get; }
        event EventHandler ConnectivityChanged;
    }
}
