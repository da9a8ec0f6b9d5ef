/*
 * Keeps a local copy of gamme records and refreshes it from a web service when the device is
 * connected. AllAsync and OneAsync both read the repository first and return that result when
 * offline. When online, they keep serving the stored data while the last-sync time in Settings is
 * within CacheDurationGamme hours, and otherwise fetch from the server and store the result. Only
 * AllAsync moves that timestamp forward, so the cache window used by OneAsync depends on the last
 * full sync.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Repositories;

namespace dralaVia.Mobile.Core.Services
{
    
    public class GammeControleService : DataServiceBase
    {
        private readonly IWebServiceGammeControle _webServiceGammeControle;
        private readonly GammeControleRepository _repo;
        private readonly IInfoApp _appInfo;


        public GammeControleService(ILifetimeScope scope) : base(scope)
        {
            _webServiceGammeControle = Scope.Resolve<IWebServiceGammeControle>();
            _repo = Scope.Resolve<GammeControleRepository>();
            _appInfo = Scope.Resolve<IInfoApp>();
        }

        /// <summary>
        /// Stored in Settings rather than in a field, so AllAsync and OneAsync share the same
        /// last-sync time across service instances.
        /// </summary>
        public DateTime? LastSyncAll
        {
            get => Settings.Current.GammesControleLastSync;
            set => Settings.Current.GammesControleLastSync = value;
        }


        public override Task Clear()
        {
            _repo.Clear();
            // The repository clear is synchronous, so an already-completed task is returned.
            return Task.FromResult(0);
        }

        public async Task<IEnumerable<IGammeControle>> AllAsync(bool forceRefresh, CancellationToken ctk = default(CancellationToken))
        {
            var gammes = _repo.All();

            if (!ConnectivityService.IsConnected) return gammes;

            var dt = DateTime.UtcNow;
            if (!forceRefresh)
            {
                // Example: last sync 3 hours ago and CacheDurationGamme of 4 gives 3 <= 4, so the
                // stored list is returned; an empty or null local list always leads to a fetch.
                if (LastSyncAll != null && (dt - LastSyncAll.Value).TotalHours <= _appInfo.CacheDurationGamme && gammes?.Any() == true)
                    return gammes;
            }

            // ToArray materialises the server result once, so the loop below and the caller
            // enumerate the same items.
            gammes = (await _webServiceGammeControle.GammeControleAll(ctk))?.ToArray();

            if (gammes != null)
            {
                // Repository writes run on a pool thread; each gamme is touched before its full
                // insert or update.
                await Task.Run(() =>
                {
                    foreach (var gamme in gammes)
                    {
                        gamme.Touch();
                        _repo.FullInsertUpdate(gamme);
                    }
                });
            }

            // dt was captured before the request, so the cache window counts from when this fetch
            // started.
            LastSyncAll = dt;

            return gammes;
        }


        public async Task<IGammeControle> OneAsync(int id, bool forceRefresh, CancellationToken ctk = default(CancellationToken))
        {
            var gamme = _repo.OneById(id);

            if (!ConnectivityService.IsConnected) return gamme;

            var dt = DateTime.UtcNow;
            if (!forceRefresh)
            {
                if (LastSyncAll != null && (dt - LastSyncAll.Value).TotalHours <= _appInfo.CacheDurationGamme && gamme != null)
                    return gamme;
            }

            gamme = await _webServiceGammeControle.GammeControleOne(id, ctk);

            if (gamme != null)
            {
                // Cancellation is checked after the download but before storing, so a cancelled
                // call leaves the repository as it was.
                ctk.ThrowIfCancellationRequested();
                _repo.FullInsertUpdate(gamme);
            }
            return gamme;
        }
    }
}
