/*
 * Decides per key whether to serve cached data instead of calling the web API. It uses the last
 * sync time that UpdateCacheInfo stores in memory and a duration in seconds.
 */
using System;
using System.Collections.Generic;
using dralaVia.Mobile.Core.Network;

namespace dralaVia.Mobile.Core.Helpers
{
    public class WebApiCacheHistory<TKey>
    {
        private readonly IConnectivityService _connectivityService;

        private readonly int _cacheDuration;
        private readonly Dictionary<TKey, DateTime> _history = new Dictionary<TKey, DateTime>();

        public WebApiCacheHistory(IConnectivityService connectivityService, int cacheDuration)
        {
            _connectivityService = connectivityService;
            _cacheDuration = cacheDuration;
        }

        public bool ShouldReturnCache(bool force, TKey key)
        {
            // Offline always means cache, even when force is set or the key was never synced.
            if (!_connectivityService.IsConnected)
                return true;

            if (!_history.ContainsKey(key) | force)
                return false;

            var lastSync = _history[key];
            // A duration of 300 and a sync 120 seconds ago give 120 < 300, so the cache is used;
            // from 300 seconds on it is not.
            return (DateTime.Now - lastSync).TotalSeconds < _cacheDuration;
        }

        public void UpdateCacheInfo(TKey key)
        {
            if (_history.ContainsKey(key))
                _history[key] = DateTime.Now;
            else
                _history.Add(key, DateTime.Now);
        }
    }
}
