/*
 * Manages marquage-piquetage records online first and falls back to local storage. When connected,
 * reads and saves go through the web service and the results are upserted into the local
 * repository. When offline, or when a save fails, records are stored locally with a pending or
 * deleted sync status. PushAll replays that offline work later: deletions first, then pending
 * creates and updates with their attachments. MarquagesPiquetagesByAffaire runs PushAll before
 * fetching. The code treats negative ids as local-only records the server has never seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

namespace dralaVia.Mobile.Core.Services.Externes
{
    public class MarquagePiquetageService : UserAffaireBoundServiceBase, ISynchronizableFileService
    {
        /// <summary>
        /// The semaphore is static with a single slot, so only one PushAll runs at a time across
        /// every instance of the service.
        /// </summary>
        private static readonly SemaphoreSlim PushSemaphoreSlim = new SemaphoreSlim(1);

        private readonly MarquagePiquetageRepository _store;
        private readonly MarquagePiquetageFilesRepository _fileStore;
        /// <summary>
        /// This is the marquage-piquetage web client used for every remote call in this class
        /// except ListeValideur.
        /// </summary>
        private readonly IWebServiceMarquagePiquetage _webServiceAttestationAchevementTravaux;
        private readonly IWebServiceIntervenants _webServiceIntervenants;

        public MarquagePiquetageService(ILifetimeScope scope) : base(scope)
        {
            _webServiceAttestationAchevementTravaux = Scope.Resolve<IWebServiceMarquagePiquetage>();
            _webServiceIntervenants = Scope.Resolve<IWebServiceIntervenants>();
            _store = Scope.Resolve<MarquagePiquetageRepository>();
            _fileStore = Scope.Resolve<MarquagePiquetageFilesRepository>();
        }

        public async Task<IEnumerable<IMarquagePiquetage>> MarquagesPiquetagesByAffaire(int idAff,
            CancellationToken ct = default)
        {
            // When offline, the list comes only from the local store, and no push is attempted.
            if (!ConnectivityService.IsConnected)
            {
                return _store.AllByIdAffaire(idAff);
            }

            IEnumerable<IMarquagePiquetage> res;
            try
            {
                // Offline changes are pushed first so the server response already reflects local
                // edits and deletions.
                await PushAll(ct);
                res = await _webServiceAttestationAchevementTravaux.ByAffaire(idAff, ct);
                _store.ForceInsertOrUpdate(res);

                // Records still waiting to sync, for example after a failed push, are unknown to
                // the server, so they are appended to its answer.
                var localAll = _store.NewLocalToSyncByIdAffaire(idAff);
                if (localAll.Any())
                {
                    res = res.Concat(localAll);
                }
            }
            catch (TaskCanceledException)
            {
                // Cancellation propagates without logging. Other errors are logged and rethrown,
                // so a failure while connected is not hidden behind local data.
                throw;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                throw;
            }

            return res;
        }

        public async Task<IEnumerable<IMarquagePiquetage>> Me(CancellationToken ct = default)
        {
            // The null-conditional means a missing connectivity service counts as connected. When
            // offline, the method returns null rather than an empty list.
            if (ConnectivityService?.IsConnected == false)
            {
                return null;
            }

            try
            {
                return await _webServiceAttestationAchevementTravaux.Me(ct);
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

        public async Task<IMarquagePiquetage> OneAsync(int id, CancellationToken ct = default)
        {
            // A negative id is a local-only record, so it is read from the store even when online.
            if (!ConnectivityService.IsConnected || id < 0)
            {
                return _store.OneById(id);
            }

            IMarquagePiquetage res = null;

            try
            {
                res = await _webServiceAttestationAchevementTravaux.GetMarquagePiquetage(id, ct);
            }
            catch (Exception e)
            {
                // Any error, cancellation included, is only logged here, and the method falls back
                // to the local copy below.
                Logger?.Warning(e);
            }

            if (res != null)
            {
                _store.ForceInsertOrUpdate(res);
            }
            else
            {
                res = _store.OneById(id);
            }

            return res;
        }

        /// <summary>
        /// There is no offline fallback; this call fails if the web service is unreachable.
        /// </summary>
        public async Task<IEnumerable<IMarquagePiquetageFile>> Files(int id, CancellationToken ctk = default)
        {
            return await _webServiceAttestationAchevementTravaux.Files(id, ctk);
        }

        public async Task<IEnumerable<IMarquagePiquetageFile>> AffaireFiles(int id,
            CancellationToken ctk = default)
        {
            return await _webServiceAttestationAchevementTravaux.MarquagePiquetageAffaireFiles(id, ctk);
        }

        public async Task<IMarquagePiquetage> SaveAsync(IMarquagePiquetage mp,
            IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ct = default)
        {
            // localCopy is the same object as mp, not a copy. It keeps the caller's record and its
            // id after mp is reassigned to the server's answer.
            var localCopy = mp;
            if (!ConnectivityService.IsConnected)
            {
                return LocalSave(localCopy, piecesJointes);
            }

            try
            {
                mp = await _webServiceAttestationAchevementTravaux.Save(mp, piecesJointes, ct);

                // si le save web réussi, alors on peut supprimer les fichiers temporaires
                _fileStore.DeleteTempFiles(localCopy.Id);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                // Save threw, so mp is still the caller's object. It is stored locally as pending,
                // and PushAll will retry it later.
                return LocalSave(mp, piecesJointes);
            }

            return StoreSynced(mp);
        }

        /// <summary>
        /// Marks a server-confirmed record as Synced and upserts it locally. SaveAsync and
        /// PushPending both finish through this method.
        /// </summary>
        private IMarquagePiquetage StoreSynced(IMarquagePiquetage mp)
        {
            mp.Touch(SyncStatus.Synced);
            if (mp != null)
            {
                _store.ForceInsertOrUpdate(mp);
            }

            return mp;
        }

        public async Task<bool> Delete(int id, CancellationToken ctk = default)
        {
            // A local-only record never reached the server, so removing it locally counts as
            // success without any network call.
            if (id < 0)
            {
                _store.DeleteById(id, true);
                return true;
            }

            try
            {
                if (!ConnectivityService.IsConnected)
                {
                    // When offline, the record is only tombstoned as Deleted. PushDelete later
                    // calls Delete again to remove it from the server.
                    _store.Touch(id, SyncStatus.Deleted);
                    return true;
                }

                var ok = await _webServiceAttestationAchevementTravaux.MarquagePiquetageDelete(id, ctk);
                // The local row is removed once the call returns, whatever ok is, and ok is what
                // the caller gets back.
                _store.DeleteById(id, true);
                return ok;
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

        public Task<IEnumerable<IIntervenantAffaire>> ListeValideur()
        {
            return _webServiceIntervenants.ListeValideursMarquagePiquetage();
        }

        /// <summary>
        /// Stores a record for later sync. An Id of 0 means the record was never saved, so it gets
        /// a local-only id and PendingCreate. Any other id is kept and marked PendingUpdate.
        /// </summary>
        private IMarquagePiquetage LocalSave(IMarquagePiquetage mp, IReadOnlyList<IUploadPieceJointe> piecesJointes)
        {
            if (mp.Id == 0)
            {
                mp.Id = _store.NextFreeLocalOnlyId();
                mp.Touch(SyncStatus.PendingCreate);
            }
            else
            {
                mp.Touch(SyncStatus.PendingUpdate);
            }

            mp.Modified = DateTime.Now;
            mp.Author = UserProvider.ApiUser.Mail;

            // Only exploitants with Id 0 are new. They are linked to mp.Id, which may just have
            // been assigned above.
            var localOnlyExploitants = mp.Exploitants.Where(b => b.Id == 0);
            // Both counters start from NextFreeLocalOnlyExploitantId and decrease by one per use,
            // each on its own. If id starts at -3, three new exploitants get -3, -4 and -5, while
            // the attestation counter advances only for exploitants that have an attestation.
            var id = _store.NextFreeLocalOnlyExploitantId();
            var idAttestation = _store.NextFreeLocalOnlyExploitantId();
            foreach (var exploitant in localOnlyExploitants)
            {
                exploitant.FkIdMarquagePiquetage = mp.Id;
                exploitant.Id = id;
                id -= 1;
                if (exploitant.Attestation != null)
                {
                    exploitant.Attestation.Id = idAttestation;
                    exploitant.FkIdAttestation = idAttestation;
                    idAttestation -= 1;
                }
            }

            // Attachments are attached to the record returned by the store. Files the record marks
            // for removal are flagged so the next PushPending can send their ids.
            var local = _store.ForceInsertOrUpdate(mp);

            _fileStore.AddTempFiles(local, piecesJointes);

            _fileStore.MarkFilesToDelete(mp);

            return local;
        }

        public void ForceNextRefreshForAffaire(int idAffaire)
        {
            AffairesService.LastMarquagePiquetageSyncSet(idAffaire, null);
        }

        public DateTime? LastFilesSyncGet(int id) => _store.LastFilesSyncGet(id);

        public void LastFilesSyncSet(int id, DateTime? dt) => _store.LastFilesSyncSet(id, dt);

        public IEnumerable<IMarquagePiquetage> AllPending() => _store.AllPending();

        public IEnumerable<IMarquagePiquetage> AllMarkedAsDeleted() => _store.AllMarkedAsDeleted();

        /// <summary>
        /// Replays each pending record. Local attachments with PendingCreate are uploaded, and the
        /// ids of those marked Deleted are sent in PieceJointeToDelete. The record is then saved
        /// through the web service, its temporary files are cleared, and the server's version is
        /// stored as Synced.
        /// </summary>
        public async Task PushPending(CancellationToken ctk)
        {
            foreach (var attestationAchevementTravaux in AllPending())
            {
                // The loop stops on cancellation or loss of connectivity. Records not yet reached
                // stay pending for the next push.
                if (ctk.IsCancellationRequested || !ConnectivityService.IsConnected)
                {
                    break;
                }

                try
                {
                    // récupère les pj locales pending
                    var local = _fileStore.AllByIdMarquage(attestationAchevementTravaux.Id);
                    var toAdd = local.Where(x => x.SyncStatus == SyncStatus.PendingCreate)
                        .Select(x => new UploadPieceJointe(x.Name, x.LocalPath, x.LocalPath, false)).ToArray();

                    // récupère les pj locales à supprimer
                    var toDelete = local.Where(x => x.SyncStatus == SyncStatus.Deleted)
                        .Select(x => x.Id)
                        .ToList();
                    attestationAchevementTravaux.PieceJointeToDelete = toDelete;

                    var saved = await _webServiceAttestationAchevementTravaux.Save(attestationAchevementTravaux, toAdd, ctk);
                    _fileStore.DeleteTempFiles(attestationAchevementTravaux.Id);
                    StoreSynced(saved);

                    // The row under the pre-save id is then removed. For a negative id, this drops
                    // the temporary local copy now that the server's version is stored.
                    _store.DeleteById(attestationAchevementTravaux.Id,
                        attestationAchevementTravaux.Id < 0);
                }
                catch (TaskCanceledException)
                {
                    // Cancellation ends the loop quietly. Any other error is logged, that record
                    // stays pending, and the loop moves on to the next one.
                    break;
                }
                catch (Exception e)
                {
                    Logger?.Error(e);
                }
            }
        }

        /// <summary>
        /// Sends each tombstoned record through Delete. Because the service is connected by then,
        /// Delete calls the server instead of tombstoning again.
        /// </summary>
        public async Task PushDelete(CancellationToken ctk)
        {
            foreach (var attestationAchevementTravaux in AllMarkedAsDeleted())
            {
                if (ctk.IsCancellationRequested || !ConnectivityService.IsConnected)
                {
                    break;
                }

                try
                {
                    await Delete(attestationAchevementTravaux.Id, ctk);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
                catch (Exception e)
                {
                    Logger?.Error(e);
                }
            }
        }

        public async Task PushAll(CancellationToken ctk)
        {
            // WaitAsync throws if ctk is cancelled while waiting. Once the slot is taken, the
            // finally block always releases it, so a failed push cannot block later ones.
            await PushSemaphoreSlim.WaitAsync(ctk);
            try
            {
                await PushDelete(ctk);
                await PushPending(ctk);
            }
            finally
            {
                PushSemaphoreSlim.Release();
            }
        }
    }
}
