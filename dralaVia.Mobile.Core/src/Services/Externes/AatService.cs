/*
 * Serves the attestations of an affaire, choosing between the remote web service and the local
 * AatRepository according to ConnectivityService.IsConnected. Listing by affaire reads the server
 * when online and the store only when offline. Single reads refresh the store from the server and
 * fall back to the stored copy. Saves try the server first and fall back to a local save with a
 * local-only id when offline or on a non-cancellation failure. File lists, validators and required
 * attachments always go to the server, and last-file-sync timestamps live in the store.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Services.Externes;

namespace dralaVia.Mobile.Core.Services.Externes
{
    public class AatService : UserAffaireBoundServiceBase, ISynchronizableFileService
    {
        private readonly AatRepository _store;
        private readonly IWebServiceAttestationAchevementTravaux _webServiceAttestationAchevementTravaux;
        private readonly IWebServiceIntervenants _webServiceIntervenants;

        /// <summary>
        /// Dependencies are resolved from the lifetime scope once, at construction.
        /// </summary>
        public AatService(ILifetimeScope scope) : base(scope)
        {
            _webServiceAttestationAchevementTravaux = Scope.Resolve<IWebServiceAttestationAchevementTravaux>();
            _webServiceIntervenants = Scope.Resolve<IWebServiceIntervenants>();
            _store = Scope.Resolve<AatRepository>();
        }

        public async Task<IEnumerable<IAttestationAchevementTravaux>> AttestationsAchevementTravauxByAffaire(int idAff, CancellationToken ct = default)
        {
            // The online result is not written back to the store here, so offline listing shows
            // only what other calls such as OneAsync or SaveAsync have cached.
            if (!ConnectivityService.IsConnected)
            {
                return _store.AllByIdAffaire(idAff);
            }
            IEnumerable<IAttestationAchevementTravaux> result;
            try
            {
                result = await _webServiceAttestationAchevementTravaux.AttestationAchevementTravauxByAffaire(idAff, ct);
            }
            catch (TaskCanceledException)
            {
                // Cancellation is rethrown without logging. Other errors are logged and rethrown,
                // so an online failure gets no offline fallback.
                throw;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                throw;
            }

            return result;
        }

        public async Task<IAttestationAchevementTravaux> OneAsync(int id, CancellationToken ct = default)
        {
            if (ConnectivityService.IsConnected)
            {
                IAttestationAchevementTravaux fromServer = null;
                // Any failure, cancellation included, is swallowed and leaves fromServer null, so
                // the stored copy is returned instead.
                try
                {
                    fromServer = await _webServiceAttestationAchevementTravaux.GetAttestationAchevementTravaux(id, ct);
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }

                if (fromServer != null)
                {
                    // The server copy overwrites the local row, so a later offline OneAsync
                    // returns it.
                    _store.ForceInsertOrUpdate(fromServer);
                }
                else
                {
                    fromServer = _store.OneById(id);
                }

                return fromServer;
            }

            return _store.OneById(id);
        }

        public async Task<IEnumerable<IAttestationAchevementTravauxFile>> Files(int id, CancellationToken ctk = default)
        {
            // There is no connectivity check or catch: network failures reach the caller.
            var fichiers = await _webServiceAttestationAchevementTravaux.AttestationAchevementTravauxFiles(id, ctk);
            return fichiers;
        }

        public async Task<IEnumerable<IIntervenantAffaire>> ListeValideursAAT()
        {
            var result = await _webServiceIntervenants.ListeValideursAttestationAchevementTravaux(default(CancellationToken));
            return result;
        }

        public async Task<Dictionary<int, string>> StarterTranches(int affaire, CancellationToken ct = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                // Offline yields null rather than an empty dictionary, so callers must test for
                // null.
                return null;
            }
            try
            {
                return await _webServiceAttestationAchevementTravaux.StarterTranches(affaire, ct);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                throw;
            }
        }

        public async Task<IAttestationAchevementTravaux> SaveAsync(IAttestationAchevementTravaux aat, CancellationToken ct = default)
        {
            var localChange = aat;
            if (!ConnectivityService.IsConnected)
            {
                return LocalSave(localChange);
            }
            try
            {
                aat = await _webServiceAttestationAchevementTravaux.SaveAttestationAchevementTravaux(aat, ct);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                // The assignment never completed, so aat still holds the caller's object and that
                // is what gets saved locally.
                return LocalSave(aat);
            }

            // The server's copy is marked as synced before being cached in the store.
            aat.Touch(SyncStatus.None);
            if (aat != null)
            {
                _store.ForceInsertOrUpdate(aat); 
            }

            return aat;
        }

        private IAttestationAchevementTravaux LocalSave(IAttestationAchevementTravaux aat)
        {
            // An Id of 0 means the record was never stored. It gets a local-only id from the store
            // and the Created status, while a non-zero Id keeps its current status.
            if (aat.Id == 0)
            {
                aat.Id = _store.NextFreeLocalOnlyId();
                aat.Touch(SyncStatus.Created);
            }
            
            return _store.ForceInsertOrUpdate(aat);
        }

        public DateTime? LastFilesSyncGet(int id)
        {
            return _store.LastFilesSyncGet(id);
        }

        public void LastFilesSyncSet(int id, DateTime? dt)
        {
            _store.LastFilesSyncSet(id, dt);
        }

        public async Task<IEnumerable<IPieceJointeDemandeeAat>> ListePiecesJointes(int idAffaire)
        {
            // There is no connectivity check, so offline calls fail in the web service.
            var pj = await _webServiceAttestationAchevementTravaux.ListePiecesJointes(idAffaire, default(CancellationToken));
            return pj;
        }
    }
}
