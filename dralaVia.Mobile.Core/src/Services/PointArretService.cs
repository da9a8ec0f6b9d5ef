/*
 * Fetches stop-point exchanges and related affair data from a web service and, for a single
 * affair, mirrors them into local repositories so they can be read offline. Every public method
 * checks ConnectivityService.IsConnected first; offline, the count gives 0, AffaireAsync reads the
 * local store and the other methods give null. A TaskCanceledException from a service call is
 * always rethrown. Other service failures are logged and, except in LastSeenAffaire, swallowed, so
 * the caller gets null or 0. Attachments are kept in a separate repository and attached again when
 * stop points are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.EchangeInformation;
using dralaVia.Mobile.Core.Repositories;

namespace dralaVia.Mobile.Core.Services
{
    public class PointArretService : UserAffaireBoundServiceBase
    {
        private readonly IWebServiceEchangePointArret _webServiceEchangePointArret;
        private readonly PieceJointeRepository _pieceJointeStore;
        private readonly PointArretRepository _store;
        /// <summary>
        /// Dependencies are resolved from the Autofac scope that is passed up to the base class.
        /// </summary>
        public PointArretService(ILifetimeScope scope) : base(scope)
        {
            _webServiceEchangePointArret = Scope.Resolve<IWebServiceEchangePointArret>();
            _store = Scope.Resolve<PointArretRepository>();
            _pieceJointeStore = Scope.Resolve<PieceJointeRepository>();
        }

        /// <summary>
        /// Offline this returns null, not an empty sequence. Unlike the count, a non-cancellation
        /// failure is logged and then rethrown.
        /// </summary>
        public async Task<IEnumerable<IEchangePointArret>> LastSeenAffaire(bool includeBranchement, CancellationToken ctk = default)
        {
            if (!ConnectivityService.IsConnected)
                return null;
            IEnumerable<IEchangePointArret> ret = null;
            try
            {
                ret = await _webServiceEchangePointArret.EchangePointArretByLastSeenAffaire(includeBranchement, ctk);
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
            return ret;
        }

        public async Task<int> CountLastSeenAffaire(bool includeBranchement, CancellationToken ctk = default)
        {
            if (!ConnectivityService.IsConnected)
                return 0;
            // The nullable type lets a null service result map to 0 at the return. A swallowed
            // failure also yields 0, so callers cannot tell a failure from an empty result.
            int? ret = 0;
            try
            {
                ret = await _webServiceEchangePointArret.CountEchangePointArretByLastSeenAffaire(includeBranchement, ctk);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }
            return ret ?? 0;
        }

        /// <summary>
        /// Online, a failed or null fetch returns null and leaves the store untouched. Otherwise
        /// the affair's stored rows are replaced with the fetched ones, and the result is read back
        /// from the store with its attachments.
        /// </summary>
        public async Task<IEnumerable<IEchangePointArret>> AffaireAsync(int id, CancellationToken ctk = default)
        {
            if (ConnectivityService.IsConnected)
            {
                IEnumerable<IEchangePointArret> pointArrets = null;
                try
                {
                    pointArrets = await _webServiceEchangePointArret.EchangePointArretByAffaire(id, ctk);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }
                if (pointArrets == null)
                    return null;
                // The Touch results are materialized once, so the background writes iterate a
                // fixed list rather than enumerating the service result again.
                var outdated = pointArrets.Select(b => b.Touch()).ToList();
                await Task.Run(() =>
                {
                    // Deleting every row for the affair first drops stop points the server no
                    // longer returns before the fresh ones are inserted. Task.Run keeps this
                    // synchronous repository work off the caller's thread.
                    _store.DeleteByIdAffaire(id);
                    foreach (var echangePointArret in outdated)
                    {
                        _store.FullInsertOrUpdate(echangePointArret);
                        echangePointArret.PiecesJointesReponse.TouchCollection();
                        echangePointArret.PiecesJointesQuestion.TouchCollection();
                        // When no attachment repository was resolved, the attachment writes are
                        // skipped.
                        _pieceJointeStore?.FullInsertUpdateForEchangePointArret(echangePointArret);
                    }
                });
            }
            else
            {
                try
                {
                    // This is the offline path. Local failures are logged and rethrown rather than
                    // hidden.
                    var local = _store.AllByIdAffaire(id);
                    if (local != null)
                        return await FillPiecesJointesAsync(local);
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                    throw;
                }
            }

            // After an online sync, the caller receives the stored entities rather than the raw
            // service objects.
            return await FillPiecesJointesAsync(_store.AllByIdAffaire(id));
        }
        /// <summary>
        /// Appends each stop point's question and reply attachments, looked up by its Id and
        /// converted with PieceJointe.FromContract, to its collections. It changes the given list
        /// in place and returns it.
        /// </summary>
        private IReadOnlyList<EchangePointArret> FillPiecesJointes(IReadOnlyList<EchangePointArret> ret)
        {
            if (_pieceJointeStore == null)
                return ret;
            foreach (var echangePointArret in ret)
            {
                echangePointArret.PiecesJointesQuestion.AddRange(_pieceJointeStore.AllQuestionByPointArretId(echangePointArret.Id).Select(PieceJointe.FromContract));
                echangePointArret.PiecesJointesReponse.AddRange(_pieceJointeStore.AllReponseByPointArretId(echangePointArret.Id).Select(PieceJointe.FromContract));
            }
            return ret;
        }
        /// <summary>
        /// When no attachment repository is available, this returns at once without starting a
        /// background task.
        /// </summary>
        private async Task<IReadOnlyList<EchangePointArret>> FillPiecesJointesAsync(IReadOnlyList<EchangePointArret> ret)
        {
            if (_pieceJointeStore == null)
                return ret;
            return await Task.Run(() => FillPiecesJointes(ret));
        }

        /// <summary>
        /// Returns null when offline or when the call fails, and logs the failure as an error.
        /// </summary>
        public async Task<IEnumerable<WorkflowGroupeConfiguration>> GetAffaireWorkflowConfiguration(int affaireId, CancellationToken ctk = default)
        {
            IEnumerable<WorkflowGroupeConfiguration> configs = null;
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    configs = await _webServiceEchangePointArret.GetAffaireWorkflowConfiguration(affaireId, ctk);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger?.Error($"Impossible de récuperer la configuration : {e}");
                }

            }
            return configs ?? null;
        }

        /// <summary>
        /// Behaves the same way: null when offline or on a logged failure.
        /// </summary>
        public async Task<IEnumerable<CreatePointArretPrestation>> GetAffairePrestations(int affaireId, CancellationToken ctk = default)
        {
            IEnumerable<CreatePointArretPrestation> prestations = null;
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    prestations = await _webServiceEchangePointArret.GetAffairePrestations(affaireId, ctk);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger?.Error($"Impossible de récuperer les prestations de l'affaire {affaireId} : {e}");
                }

            }
            return prestations;
        }
    }
}
