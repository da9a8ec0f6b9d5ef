/*
 * Keeps site-inspection controls in step between a web service and local repositories, and falls
 * back to the local stores whenever ConnectivityService reports no connection. Data read online
 * goes through StoreControle or the same steps (Touch, forced insert/update, then attachments),
 * and is usually re-read from the store before it is returned. Edits made offline become pending
 * entries through LocalSave, and PushPending later replays them through SaveAsync. Ids below zero
 * are treated as local-only. The user-level sync time is kept in Settings, and the per-affaire
 * sync times in AffairesService.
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
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Repositories;
using belvaRix.Contracts.Enum;

namespace dralaVia.Mobile.Core.Services
{
    /// <summary>
    /// Service bound to the current user and affaire through its base class, which supplies Scope,
    /// Logger, UserProvider, ConnectivityService and AffairesService.
    /// </summary>
    public class ControleChantiersService : UserAffaireBoundServiceBase
    {
        private readonly IWebServiceControleChantiers _webServiceControleChantiers;
        private readonly ControleChantierConfigurationRepository _configStore;
        private readonly PieceJointeRepository _pjRepository;
        /// <summary>
        /// _store holds the controls themselves, while _pjRepository holds their attachments, keyed
        /// by response id.
        /// </summary>
        private readonly ControleChantierRepository _store;

        public ControleChantiersService(ILifetimeScope scope) : base(scope)
        {
            _webServiceControleChantiers = Scope.Resolve<IWebServiceControleChantiers>();
            _store = Scope.Resolve<ControleChantierRepository>();
            _configStore = Scope.Resolve<ControleChantierConfigurationRepository>();
            _pjRepository = Scope.Resolve<PieceJointeRepository>();
        }

        /// <summary>
        /// Backed by Settings.Current instead of a field, so every instance of the service reads
        /// and writes the same value; StoreControles sets it.
        /// </summary>
        public DateTime? LastMeSync
        {
            get => Settings.Current.ControleChantiersUserLastUserSync;
            set => Settings.Current.ControleChantiersUserLastUserSync = value;
        }

        public IEnumerable<IControleChantierControle> AllPending()
        {
            return _store.AllPending();
        }

        /// <summary>
        /// Pushes each stored pending control one at a time and stops early when the connection
        /// drops or the token is cancelled.
        /// </summary>
        public async Task PushPending(CancellationToken ctk = default)
        {
            // ToArray takes a snapshot, because LocalDelete removes entries from the same store
            // while the loop runs.
            foreach (var ccc in AllPending().ToArray())
            {
                // Connectivity is checked before each control, so losing the network leaves the
                // remaining controls pending for a later call.
                if (!ConnectivityService.IsConnected)
                    break;
                var pjs = new Dictionary<int, IReadOnlyList<IUploadPieceJointe>>();
                PrepareArrayForPush(ccc, pjs);
                var controleId = ccc.Id;
                var pushed = false;
                try
                {
                    // Only open controls are sent; any other status is logged and the control
                    // stays in the store.
                    switch ((TypeStatusControle) ccc.Status)
                    {
                        case TypeStatusControle.OpenSynced:
                        case TypeStatusControle.OpenPending:
                            await SaveAsync(ccc, pjs, ctk);
                            pushed = true;
                            break;
                        default:
                            Logger?.Warning(
                                $"Controle {ccc.Id}, Status incompatible avec une synchro {ccc.Status}");
                            break;
                    }
                }
                catch (TaskCanceledException)
                {
                    break;
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }

                // LocalDelete removes only ids below zero, so a control with a server id stays in
                // the store after a push.
                if (pushed)
                    LocalDelete(controleId);
            }
        }

        /// <summary>
        /// Groups the pending attachments by question id. Two items with the same FkIdQuestion
        /// share one list: items {Id 5, question 3} and {Id 6, question 3} give pjs[3] the pending
        /// attachments of responses 5 and 6.
        /// </summary>
        private void PrepareArrayForPush(IControleChantierControle ccc,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs)
        {
            foreach (var item in ccc.Items)
            {
                // The first case keeps an existing list, and the second creates the list the first
                // time a question is seen.
                switch (pjs)
                {
                    case IDictionary<int, IReadOnlyList<IUploadPieceJointe>> xd
                        when xd.ContainsKey(item.FkIdQuestion):
                        break;
                    case IDictionary<int, IReadOnlyList<IUploadPieceJointe>> xd:
                        xd[item.FkIdQuestion] = new List<IUploadPieceJointe>();
                        break;
                }

                (pjs[item.FkIdQuestion] as List<IUploadPieceJointe>)?.AddRange(_pjRepository
                    .AllPendingByReponseId(item.Id));
            }
        }

        /// <summary>
        /// Ids of zero or below are never sent to the API and are read straight from the store.
        /// </summary>
        public async Task<IControleChantierControle> OneAsync(int id, CancellationToken ct = default)
        {
            if (!ConnectivityService.IsConnected || id <= 0)
                return await OneFromStore(id);

            var ret = await _webServiceControleChantiers.ControleChantiersOne(id, ct);
            // A null answer skips storing, and the stored copy, which may be partial or older, is
            // returned anyway.
            if (ret != null)
                StoreControle(ret);

            return await OneFromStore(id);
        }

        private Task<IControleChantierControle> OneFromStore(int id)
        {
            // When there is no full record, the partial record is returned instead, and it may
            // also be null.
            var cc = _store.OneById(id);
            if (cc == null)
                return Task.FromResult((IControleChantierControle) _store.OnePartialById(id));

            foreach (var it in cc.Items)
            {
                var rep = ControleChantierReponse.FromContract(it);
                rep.PiecesJointes.AddRange(_pjRepository.AllByControleReponseId(it.Id).Select(PieceJointe.FromContract));
            }

            return Task.FromResult((IControleChantierControle)cc);
        }

        /// <summary>
        /// Passes straight through to the web service, with no connectivity check and no local
        /// cache.
        /// </summary>
        public Task<IEnumerable<Tuple<Guid, string>>> Valideurs(int affaireId)
        {
            return _webServiceControleChantiers.ControleValideurs(affaireId);
        }

        /// <summary>
        /// When offline, returns the controls stored for the current user, with the user id
        /// compared as a string.
        /// </summary>
        public async Task<IEnumerable<IControleChantierControle>> MeAsyncV2(CancellationToken ct = default)
        {
            var uid = UserProvider.ApiUser.Id.ToString();
            if (!ConnectivityService.IsConnected)
                return _store.AllByUserId(uid);
            // ToArray materializes the response once before it is written to the store.
            var ret = (await _webServiceControleChantiers.ControleChantiersMe(ct)).ToArray();
            return await StoreControles(ret, uid);
        }

        /// <summary>
        /// Same flow as MeAsyncV2, but it does not update LastMeSync and returns the store's to-do
        /// view.
        /// </summary>
        public async Task<IEnumerable<IControleChantierControle>> ToDo(CancellationToken ct = default)
        {
            var uid = UserProvider.ApiUser.Id.ToString();
            if (!ConnectivityService.IsConnected)
                return _store.ToDo(uid);
            var ret = (await _webServiceControleChantiers.ControleChantiersTodo(ct)).ToArray();
            // Task.Run moves the repository writes off the caller's thread.
            await Task.Run(() =>
            {
                foreach (var controleChantier in ret)
                {
                    StoreControle(controleChantier);
                }
            });
            return _store.ToDo(uid);
        }

        private async Task<IEnumerable<IControleChantierControle>> StoreControles(IEnumerable<IControleChantierControle> ret,
            string uid)
        {
            await Task.Run(() =>
            {
                foreach (var controleChantier in ret)
                {
                    StoreControle(controleChantier);
                }
            });

            // Set only after every control is stored, so an exception while storing leaves the
            // previous value.
            LastMeSync = DateTime.UtcNow;
            return _store.AllByUserId(uid);
        }

        private void StoreControle(IControleChantierControle cct)
        {
            cct.Touch();
            _store.FullForceInsertOrUpdate(cct);
            _pjRepository.FullInsertUpdateForControle(cct);
        }

        /// <summary>
        /// Any failure, including a cancellation rethrown by AllByIdAffaireFromApi, is caught here,
        /// logged, and answered from the store.
        /// </summary>
        public async Task<IEnumerable<IControleChantierControle>> AffaireAsyncV2(int id, CancellationToken ct = default)
        {
            if (!ConnectivityService.IsConnected)
                return _store.AllByIdAffaire(id);

            try
            {
                return await AllByIdAffaireFromApi(id, ct);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            return _store.AllByIdAffaire(id);
        }

        private async Task<IEnumerable<IControleChantierControle>> AllByIdAffaireFromApi(int id, CancellationToken ct)
        {
            IEnumerable<IControleChantierControle> ret;
            try
            {
                ret = await _webServiceControleChantiers.ControleChantiersAffaire(id, ct);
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

            // A null response deletes nothing and does not move the affaire's sync time, and null
            // is returned to the caller.
            if (ret == null)
                return null;

            await Task.Run(() =>
            {
                // The affaire's server copies are wiped before the server list is written, so
                // entries no longer on the server disappear. Local-only and pending entries stay.
                _store.DeleteByIdAffaire(id);

                foreach (var controleChantierControle in ret)
                {
                    controleChantierControle.Touch();
                    _store.FullForceInsertOrUpdate(controleChantierControle);
                    _pjRepository.FullInsertUpdateForControle(controleChantierControle);
                }
            });

            // The sync time is recorded only after the replacement list has been fully written.
            AffairesService.LastControleChantierSyncSet(id, DateTime.UtcNow);
            return _store.AllByIdAffaire(id);
        }

        public async Task<IControleChantierConfigurationResult> ConfigurationAsyncV2(int id,
            CancellationToken ct = default)
        {
            IControleChantierConfigurationResult ret = null;

            if (!ConnectivityService.IsConnected)
            {
                var values = _configStore.AllByIdAffaire(id);
                // A null result from the local store while offline falls through to the web call
                // below.
                if (values != null)
                {
                    var ret2 = new ControleChantierConfigurationResult();
                    ret2.Items.AddRange(values.Select(b =>
                        b as ControleChantierConfiguration ?? new ControleChantierConfiguration(b)));
                    return ret2;
                }
            }

            var error = false;
            try
            {
                ret = await _webServiceControleChantiers.ControleChantiersConfiguration(id, ct);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                error = true;
                Logger?.Error($"Impossible de récuperer la configuration : {e}");
            }

            // A failed or empty response leaves the stored configuration and its sync time
            // unchanged; on error, ret is still null when returned.
            if (!error && ret?.Items?.Any() == true)
            {
                await Task.Run(() => _configStore.FullInsertOrUpdate(id, ret.Items));
                AffairesService.LastControleChantierResolutionSyncSet(id, DateTime.UtcNow);
            }

            return ret;
        }

        public async Task<IControleChantierControle> SaveAsync(IControleChantierControle controle,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs,
            CancellationToken ct = default)
        {
            // When offline, the control is queued locally and the LocalSave result is returned
            // instead of a server copy.
            if (!ConnectivityService.IsConnected)
                return LocalSave(controle, pjs);

            IControleChantierControle ret;
            try
            {
                // A control with Pending status goes to ControleChantiersSaveBrouillon; every
                // other status goes to ControleChantiersSave.
                if (controle.Status == (int) TypeStatusControle.Pending)
                    ret = await _webServiceControleChantiers.ControleChantiersSaveBrouillon(controle, pjs, ct);
                else
                    ret = await _webServiceControleChantiers.ControleChantiersSave(controle, pjs, ct);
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

            ret.Touch();
            // The local-only record is removed so that the server's copy written below replaces
            // it, instead of sitting beside it.
            if (controle.Id < 0)
                _store.DeleteById(controle.Id);
            if (ret != null)
            {
                _store.FullForceInsertOrUpdate(ret);
                _pjRepository.FullInsertUpdateForControle(ret);
            }

            return ret;
        }

        /// <summary>
        /// Ids below zero exist only locally and never reach the server.
        /// </summary>
        public async Task DeleteAsync(int id, CancellationToken ct = default)
        {
            if (id < 0)
            {
                LocalDelete(id);
                return;
            }

            try
            {
                await _webServiceControleChantiers.ControleChantiersDelete(id, ct);
                // The local copy is removed only after the server call succeeds, so a failure
                // keeps it in the store.
                _store.DeleteById(id);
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

        /// <summary>
        /// Clears both per-affaire timestamps, for controls and for configuration.
        /// </summary>
        public void ForceNextRefreshForAffaire(int id)
        {
            AffairesService.LastControleChantierSyncSet(id, null);
            AffairesService.LastControleChantierResolutionSyncSet(id, null);
        }

        /// <summary>
        /// Ids of zero or above are left untouched; controls with a server id are removed through
        /// DeleteAsync.
        /// </summary>
        public void LocalDelete(int id)
        {
            // Ne supprime pas du serveur
            if (id < 0)
                _store.DeleteById(id);
        }

        /// <summary>
        /// Id 0 marks a new control: it is copied with an id from NextFreeLocalOnlyId and tagged
        /// Pending. Any other id is tagged UpdatedPending in place.
        /// </summary>
        public IControleChantierControle LocalSave(IControleChantierControle controlChantier,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs)
        {
            if (controlChantier.Id == 0)
            {
                controlChantier = _store.FullInsertOrUpdatePending(
                    (new ControleChantierControle(controlChantier)
                    {
                        Id = _store.NextFreeLocalOnlyId()
                    }).Touch(SyncStatus.Pending));
            }
            else
            {
                controlChantier = _store.FullInsertOrUpdatePending(controlChantier.Touch(SyncStatus.UpdatedPending));
            }

            // Attachments are stored against the control returned by the insert, so a new
            // control's attachments carry its newly assigned id.
            _pjRepository.FullInsertPendingForControle(controlChantier, pjs);
            return controlChantier;
        }
    }
}
