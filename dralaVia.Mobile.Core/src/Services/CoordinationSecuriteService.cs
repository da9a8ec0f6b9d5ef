/*
 * Moves security-coordination data (documents, risk categories and subcategories, ICPs and FARs)
 * between a web service and local repositories, choosing the source by connectivity and by the age
 * of the cached copy. Reads look at the local store first, return it when it is fresh enough or
 * when offline, and otherwise fetch from the server and replace the stored rows with the result.
 * Saves go to the server when connected and store the server's copy marked Loaded; offline saves
 * are stored locally marked Pending. Cancellation is always rethrown, while other failures are
 * logged and either swallowed (reads) or rethrown (saves and availability lists). The remaining
 * members forward directly to the repositories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using Autofac;

namespace dralaVia.Mobile.Core.Services
{
    public class CoordinationSecuriteService : UserAffaireBoundServiceBase
    {
        /// <summary>
        /// All three dependencies are resolved once from the base class's Scope in the constructor
        /// and are never reassigned.
        /// </summary>
        private readonly IWebServiceCoordinationSecurite _webServiceCoordinationSecurite;
        private readonly CoordinationSecuriteRepository _store;
        /// <summary>
        /// Some methods null-check this repository before using it and others use it directly.
        /// </summary>
        private readonly PieceJointeRepository _pieceJointeStore;

        public CoordinationSecuriteService(ILifetimeScope scope) : base(scope)
        {
            _webServiceCoordinationSecurite = Scope.Resolve<IWebServiceCoordinationSecurite>();
            _store = Scope.Resolve<CoordinationSecuriteRepository>();
            _pieceJointeStore = Scope.Resolve<PieceJointeRepository>();
        }

        /// <summary>
        /// Online, merges the server's document list into the local store and returns the merged
        /// list; offline, returns the local list as is. When connected but the fetch fails with
        /// anything other than cancellation, the result is null rather than the local list.
        /// </summary>
        public async Task<IEnumerable<ICoordinationSecuriteFileLocal>> DocumentsCoordination(int idAffaire, CancellationToken ct = default(CancellationToken))
        {
            IEnumerable<ICoordinationSecuriteFile> fetched = null;
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    fetched =
                      await _webServiceCoordinationSecurite.DocumentsCoordination(idAffaire,
                        ct);
                }
                catch (TaskCanceledException)
                {
                    // Rethrown ahead of the general catch so that cancellation reaches the caller
                    // instead of becoming a logged warning and a null result.
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                }

                if (fetched != null)
                {
                    // The merge runs on a thread-pool task given ct, so a cancellation before the
                    // task starts skips all store writes.
                    return await Task.Run(() =>
                    {
                        // Ids already seen in the fetched list, so a server id that appears twice
                        // is added at most once.
                        var fetchedIds = new HashSet<int>();

                        var resultFromLocal = _store.DocumentsSecuByAffaire(idAffaire)
                          .ToList();

                        var knownLocalIds = new HashSet<int>(
                          resultFromLocal.Select(
                            doc => doc.IdDocument));

                        // Example: local ids [1,2,3] and fetched ids [2,4,4]. Id 2 is kept, 4 is
                        // added once through AddFile, and 1 and 3 are deleted, giving [2,4].
                        foreach (var doc in fetched.ToArray())
                        {
                            var firstTime = fetchedIds.Add(doc.IdDocument);
                            // A document is added only when its id is absent locally and this is
                            // its first occurrence; rows already stored are not updated from the
                            // fetched copy.
                            var doperate = !knownLocalIds.Contains(doc.IdDocument) && firstTime;
                            if (doperate)
                                resultFromLocal.Add(_store.AddFile(doc));
                        }

                        // Local ids the server no longer lists; each one is removed from both the
                        // returned list and the store.
                        var removeIds = knownLocalIds.Where(
                          id => !fetchedIds.Contains(id))
                          .ToArray();
                        for (int i = 0; i < removeIds.Length; i++)
                        {
                            var id = removeIds[i];
                            // RemoveAll drops every row carrying that id, not just the first.
                            resultFromLocal.RemoveAll(row => row.IdDocument == id);
                            _store.DeleteFileById(id);
                        }

                        return resultFromLocal;
                    }, ct);
                }

                return null;
            }

            return _store.DocumentsSecuByAffaire(idAffaire);
        }

        /// <summary>
        /// Cache-first lookup: returns the stored subcategories for idplaque when their sync time
        /// is recent, otherwise refreshes them from the server when connected.
        /// </summary>
        public async Task<IEnumerable<ITypeSousCategorieRisque>>
          GetSousCategoriesAvailables(
            int idplaque,
            CancellationToken ct = default(CancellationToken))
        {
            IEnumerable<ITypeSousCategorieRisque> fetched = null, ret = null;
            // A failing local read is logged and leaves ret null, which forces the server path
            // below.
            try
            {
                ret = _store.SousCategorieRisquesByDr(idplaque);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            var now = DateTime.UtcNow;
            // Freshness is judged from the first cached row only; an empty or null cache yields no
            // sync value and forces a refresh.
            var sync = ret?.FirstOrDefault()?.LastSync;
            if (sync != null && sync.IsValidDate())
            {
                var diff = now.Subtract(sync.Value);
                // Example: rows synced 10 minutes ago are returned whenever DelayRefreshMine is 10
                // or more, because the boundary is inclusive.
                if (diff.TotalMinutes <= DelayRefreshMine)
                {
                    return ret;
                }
            }

            if (ConnectivityService.IsConnected)
            {
                try
                {
                    fetched =
                      await _webServiceCoordinationSecurite.GetSousCategoriesAvailables(
                        idplaque,
                        ct);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                }

                if (fetched != null)
                {
                    // Replaces rather than merges: every row for idplaque is deleted before the
                    // fetched ones are added, and the rows returned by the add become the result.
                    return await Task.Run(() =>
                    {
                        _store.DeleteSousCategorieRisquesByDr(idplaque);
                        return _store.AddSousCategorieRisques(fetched);
                    }, ct);
                }

                // When connected but the fetch failed, the result is null even if a stale cache
                // exists.
                return null;
            }

            // Offline, the stale cache is returned, or null if the local read failed.
            return ret;
        }

        /// <summary>
        /// Reads the store only, with no freshness check or server call.
        /// </summary>
        public ITypeSousCategorieRisque GetSousCategorie(int id)
        {
            return _store.GetSousCategorieById(id);
        }
        /// <summary>
        /// Same flow as GetSousCategoriesAvailables, applied to categories: cache check, server
        /// fetch, then delete-and-add for idplaque.
        /// </summary>
        public async Task<IEnumerable<ITypeCategorieRisque>>
          GetCategoriesAvailables(
            int idplaque,
            CancellationToken ct = default(CancellationToken))
        {
            IEnumerable<ITypeCategorieRisque> fetched = null, ret = null;
            try
            {
                ret = _store.CategorieRisquesByDr(idplaque);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            var now = DateTime.UtcNow;
            var sync = ret?.FirstOrDefault()?.LastSync;
            if (sync != null && sync.IsValidDate())
            {
                var diff = now.Subtract(sync.Value);
                if (diff.TotalMinutes <= DelayRefreshMine)
                {
                    return ret;
                }
            }

            if (ConnectivityService.IsConnected)
            {
                try
                {
                    fetched =
                      await _webServiceCoordinationSecurite.GetCategoriesAvailables(
                        idplaque,
                        ct);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                }

                if (fetched != null)
                {
                    return await Task.Run(() =>
                    {
                        _store.DeleteCategorieRisquesByDr(idplaque);
                        return _store.AddCategorieRisques(fetched);
                    }, ct);
                }

                return null;
            }

            return ret;
        }
        /// <summary>
        /// Returns the stored ICP when it is fresh or when offline; otherwise fetches it, stamps it
        /// Loaded, and replaces the stored copy and its attachments.
        /// </summary>
        public async Task<IInspectionCommunePrealable> OneICPAsync(
          int id,
          CancellationToken ct = default(CancellationToken))
        {
            IInspectionCommunePrealable icp = null;
            belvaRix.Contracts.Model.InspectionCommunePrealable ret = null;
            try
            {
                // Converted to the model type so that its attachment lists can be filled below; a
                // failed read leaves ret null.
                ret = belvaRix.Contracts.Model.InspectionCommunePrealable.FromContract(_store.OneICPById(id));
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            var now = DateTime.UtcNow;
            var sync = ret?.LastSync;
            // Being offline short-circuits the check regardless of age, so a stale or null cached
            // copy is returned.
            if ((sync != null && sync.IsValidDate() && now.Subtract(sync.Value).TotalMinutes <= DelayRefreshMine)
                || ConnectivityService.IsConnected == false)
            {
                if (_pieceJointeStore != null)
                {
                    // When nothing was cached, the null-conditional skips the whole call,
                    // including the attachment query. Attachments come from the separate
                    // attachment store, not from the ICP row.
                    ret?.PiecesJointesAutresContraintes.AddRange(_pieceJointeStore.AllContraintesByICPId(ret.Id).Select(belvaRix.Contracts.Model.PieceJointe.FromContract));
                    ret?.PiecesJointesConsistances.AddRange(_pieceJointeStore.AllConsistancesByICPId(ret.Id).Select(belvaRix.Contracts.Model.PieceJointe.FromContract));
                }
                return ret;
            }

            try
            {
                icp =
                  await _webServiceCoordinationSecurite.One(
                    id, ct);
                // Stamping Loaded happens before storing, so the stored copy carries that status.
                icp.Touch(SyncStatus.Loaded);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex);
            }

            // A failed fetch ends here with null; the stale cached copy is not used as a fallback.
            if (icp == null)
                return null;

            try
            {
                _store.FullInsertOrUpdate(icp);
                // Attachment rows are refreshed with CleanForICP and then FullInsertUpdateForICP,
                // in that order, and only when the attachment repository was resolved.
                if (_pieceJointeStore != null)
                {
                    _pieceJointeStore.CleanForICP(icp);
                    _pieceJointeStore.FullInsertUpdateForICP(icp);
                }
            }
            catch (Exception ex)
            {
                // Store failures are only logged, so the fetched ICP is returned even if it was
                // not persisted.
                Logger?.Warning(ex);
            }

            return icp;
        }

        /// <summary>
        /// Same cache-or-fetch flow as OneICPAsync, except that the cached path returns the FAR
        /// without loading any attachments.
        /// </summary>
        public async Task<IFicheAnalyseRisques> OneFARAsync(
          int id,
          CancellationToken ct = default(CancellationToken))
        {
            IFicheAnalyseRisques far = null;
            belvaRix.Contracts.Model.FicheAnalyseRisques ret = null;
            try
            {
                ret = belvaRix.Contracts.Model.FicheAnalyseRisques.FromContract(_store.OneFARById(id));
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            var now = DateTime.UtcNow;
            var sync = ret?.LastSync;
            if ((sync != null && sync.IsValidDate() && now.Subtract(sync.Value).TotalMinutes <= DelayRefreshMine)
                || ConnectivityService.IsConnected == false)
            {
                return ret;
            }

            try
            {
                far =
                  await _webServiceCoordinationSecurite.OneFAR(
                    id, ct);
                far.Touch(SyncStatus.Loaded);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex);
            }

            if (far == null)
                return null;

            try
            {
                _store.FullInsertOrUpdate(far);
                if (_pieceJointeStore != null)
                {
                    // Only risk attachments are refreshed for a FAR, again cleaning before the
                    // full insert.
                    _pieceJointeStore.CleanRisquesForFAR(far);
                    _pieceJointeStore.FullInsertUpdateRisquesForFAR(far);
                }
            }
            catch (Exception ex)
            {
                Logger?.Warning(ex);
            }

            return far;
        }
        /// <summary>
        /// Online: deletes attachments flagged as deleted, uploads the ICP with pjs and pjsRisque,
        /// and stores the server's copy as Loaded. Offline: saves locally as Pending through
        /// LocalSave.
        /// </summary>
        public async Task<IInspectionCommunePrealable> SaveAsync(
          IInspectionCommunePrealable icp,
          IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs,
          IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjsRisque,
          CancellationToken ct = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                IInspectionCommunePrealable savedIcp;
                try
                {
                    var pjsToRemove =
                     _pieceJointeStore.AllMarkedDeletedByIcp(icp);

                    // Each deletion goes to the server before its local row is removed. If one
                    // fails, the exception propagates, later flagged rows stay in place, and
                    // SaveICP is not called.
                    foreach (var pj in pjsToRemove)
                    {
                        await _webServiceCoordinationSecurite.ICPDeletePieceJointe(pj.Id, ct);
                        _pieceJointeStore.DeleteById(pj.Id);
                    }

                    savedIcp =
                      await _webServiceCoordinationSecurite.SaveICP(
                        icp, pjs, pjsRisque, ct);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                    // Unlike the reads, save errors are logged and rethrown, so nothing is stored
                    // locally for a failed save.
                    throw;
                }

                savedIcp.Touch(SyncStatus.Loaded);

                if (savedIcp != null)
                {
                    // Unlike OneICPAsync, attachments are inserted here without a clean step
                    // first.
                    _store.FullInsertOrUpdate(savedIcp);
                    _pieceJointeStore.FullInsertUpdateForICP(
                     savedIcp);
                }

                return savedIcp;
            }

            // Offline saves never contact the server; the returned ICP is the locally stored copy.
            return LocalSave(icp, pjs, pjsRisque);
        }

        /// <summary>
        /// FAR counterpart of the ICP save, with no attachment-deletion step; online, only the FAR
        /// row is stored after saving.
        /// </summary>
        public async Task<IFicheAnalyseRisques> SaveAsync(
          IFicheAnalyseRisques far,
          Dictionary<int, IReadOnlyList<IUploadPieceJointe>> pjsRisque,
          CancellationToken ct = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                IFicheAnalyseRisques savedFar;
                try
                {
                    savedFar =
                      await _webServiceCoordinationSecurite.SaveFAR(
                        far, pjsRisque , ct);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                    throw;
                }

                savedFar.Touch(SyncStatus.Loaded);

                if (savedFar != null)
                {
                    _store.FullInsertOrUpdate(savedFar);
                }

                return savedFar;
            }

            return LocalSave(far, pjsRisque);
        }

        /// <summary>
        /// Server-only list with no local cache: errors propagate after logging, and the result is
        /// null when offline.
        /// </summary>
        public async Task<Dictionary<int, string>> GetFARAvailables(
          int affaire,
          CancellationToken ct = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    return
                      await _webServiceCoordinationSecurite.GetFARAvailables(
                        affaire, ct);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                    throw;
                }
            }

            return null;
        }

        /// <summary>
        /// Same server-only behaviour as GetFARAvailables, applied to ICPs.
        /// </summary>
        public async Task<Dictionary<int, string>> GetICPAvailables(
          int affaire,
          CancellationToken ct = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    return
                      await _webServiceCoordinationSecurite.GetICPAvailables(
                        affaire, ct);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                    throw;
                }
            }

            return null;
        }

        /// <summary>
        /// Marks the ICP Pending and stores it. The top-level pjs are attached to the copy the
        /// store returns, and each pjsRisque entry is stored under its key. pjsRisque must not be
        /// null, because the loop enumerates it.
        /// </summary>
        private IInspectionCommunePrealable LocalSave(
            IInspectionCommunePrealable icp,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjsRisque)
        {
            icp.Touch(SyncStatus.Pending);
            var savedIcp = _store.FullInsertOrUpdate(icp);
            _pieceJointeStore.FullInsertPendingForICP(savedIcp, pjs);
            foreach (var kvp in pjsRisque)
            {
                _pieceJointeStore.FullInsertPendingForRisqueICP(kvp.Key, kvp.Value);
            }
            return savedIcp;
        }

        /// <summary>
        /// FAR variant of LocalSave: there are no top-level attachments, only the per-key risk
        /// attachments.
        /// </summary>
        private IFicheAnalyseRisques LocalSave(
            IFicheAnalyseRisques far,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjsRisque)
        {
            far.Touch(SyncStatus.Pending);
            var savedFar = _store.FullInsertOrUpdate(far);
            foreach (var kvp in pjsRisque)
            {
                _pieceJointeStore.FullInsertPendingForRisqueFAR(kvp.Key, kvp.Value);
            }
            return savedFar;
        }
        /// <summary>
        /// From here to the end, members forward a single repository call with no connectivity
        /// check, server call or error handling, so store exceptions reach the caller unchanged.
        /// </summary>
        public int AddOrUpdateIntervenantLocal(IIntervenantICP intervenant)
        {
            return _store.AddOrUpdateIntervenantLocal(intervenant);
        }

        public int AddOrUpdatePhaseLocal(IPhasePlanningICP phase)
        {
            return _store.AddOrUpdatePhaseLocal(phase);
        }

        public int AddOrUpdateRisqueICPLocal(IRisqueICP risque)
        {
            return _store.AddOrUpdateRisqueICPLocal(risque);
        }

        public int AddOrUpdateRisqueFARLocal(IRisqueFAR risque)
        {
            return _store.AddOrUpdateRisqueFARLocal(risque);
        }

        public int AddOrUpdateMesureICPLocal(IMesurePreventionICP mesure)
        {
            return _store.AddOrUpdateMesureICPLocal(mesure);
        }

        public int AddOrUpdateMesureFARLocal(IMesurePreventionFAR mesure)
        {
            return _store.AddOrUpdateMesureFARLocal(mesure);
        }

        /// <summary>
        /// The sync-time setters pass dt through unchanged, while the freshness checks above
        /// subtract LastSync from DateTime.UtcNow.
        /// </summary>
        public void ICPLastSyncSet(int id, DateTime dt)
        {
            _store.LastSyncSetICP(id, dt);
        }

        public void CategorieLastSyncSetForDR(int idPlaque, DateTime dt)
        {
            _store.LastSyncSetCategorieForDR(idPlaque, dt);
        }

        public void SousCategorieLastSyncSetForDR(int idPlaque, DateTime dt)
        {
            _store.LastSyncSetSousCategorieForDR(idPlaque, dt);
        }

        public void FARLastSyncSet(int id, DateTime dt)
        {
            _store.LastSyncSetFAR(id, dt);
        }

        /// <summary>
        /// Each delete removes rows by id from the local store only; nothing is sent to the server.
        /// </summary>
        public void DeleteRisqueICP(int id)
        {
            _store.DeleteRisqueICP(id);
        }

        public void DeleteRisqueFAR(int id)
        {
            _store.DeleteRisqueFAR(id);
        }

        public void DeletePhase(int id)
        {
            _store.DeletePhase(id);
        }
        public void DeleteMesureICP(int id)
        {
            _store.DeleteMesureICP(id);
        }
        public void DeleteMesureFAR(int id)
        {
            _store.DeleteMesureFAR(id);
        }
        /// <summary>
        /// Forwards to the ICP-specific intervenant delete; no FAR intervenant delete is offered
        /// here.
        /// </summary>
        public void DeleteIntervenant(int id)
        {
            _store.DeleteIntervenantICP(id);
        }

        /// <summary>
        /// These read methods return whatever is stored locally, with no freshness check.
        /// </summary>
        public IEnumerable<IIntervenantICP> GetIntervenantsFromICP(int idIcp)
        {
            return _store.GetIntervenantsFromICP(idIcp);
        }

        public IEnumerable<IIntervenantFAR> GetIntervenantsFromFAR(int idFar)
        {
            return _store.GetIntervenantsFromFAR(idFar);
        }

        public IPhasePlanningICP PhaseFromId(int id)
        {
            return _store.PhaseFromId(id);
        }

        public IMesurePreventionICP MesureICPFromId(int id)
        {
            return _store.MesureICPFromId(id);
        }
        public IMesurePreventionFAR MesureFARFromId(int id)
        {
            return _store.MesureFARFromId(id);
        }

        public IRisqueICP RisqueICPFromId(int id)
        {
            return _store.RisqueICPFromId(id);
        }
        public IRisqueFAR RisqueFARFromId(int id)
        {
            return _store.RisqueFARFromId(id);
        }

        public IEnumerable<IRisqueICP> GetRisquesFromICP(int idIcp)
        {
            return _store.GetRisquesFromICP(idIcp);
        }

        /// <summary>
        /// The overloads take the model types that OneICPAsync and OneFARAsync build with
        /// FromContract, and the overload is chosen by the argument's static type.
        /// </summary>
        public void RebuildRisquesFromLocal(belvaRix.Contracts.Model.InspectionCommunePrealable icp)
        {
            _store.RebuildRisquesFromLocal(icp);
        }
        public void RebuildRisquesFromLocal(belvaRix.Contracts.Model.FicheAnalyseRisques far)
        {
            _store.RebuildRisquesFromLocal(far);
        }

        public IEnumerable<IRisqueFAR> GetRisquesFromFAR(int idFar)
        {
            return _store.GetRisquesFromFAR(idFar);
        }

        /// <summary>
        /// Takes no id; which FAR rows are removed is decided entirely by the store.
        /// </summary>
        public void DeleteFAR()
        {
            _store.DeleteFAR();
        }
    }
}
