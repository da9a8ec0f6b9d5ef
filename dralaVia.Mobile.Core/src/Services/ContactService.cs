/*
 * Serves contacts for an affaire and their attachments, choosing between the remote contacts web
 * service when ConnectivityService reports a connection and the local repositories otherwise. Data
 * read online is written back into the local stores with its attachments marked NoAction, so the
 * offline branches later read the same data. Contacts created offline are stored under a
 * local-only id with DownloadAndUploadRequired status and pending attachments. Configuration
 * lookups follow the same pattern, replacing the cached rows for an affaire or workflow step after
 * each successful fetch. Cancellation is rethrown, while most other web errors are logged and
 * become a null result or a fallback to local data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using Model = belvaRix.Contracts.Model;
using PieceJointe = belvaRix.Contracts.Model.PieceJointe;
using AffaireWorkflowConfiguration = belvaRix.Contracts.Model.AffaireWorkflowConfiguration;

namespace dralaVia.Mobile.Core.Services
{
    public class ContactService : UserAffaireBoundServiceBase
    {
        #region Services
        private readonly IWebServiceContacts _webServiceContacts;
        #endregion

        #region Store
        private readonly Repositories.ContactConfigurationRepository _configStore;
        
        private readonly Repositories.AffaireWorkflowConfigurationRepository _wkfConfigStore;
        private readonly Repositories.AffaireWorkflowConfigurationMailRepository _wkfConfigMailStore;

        /// <summary>
        /// Every use of this store checks it for null first, so attachment loading, saving and
        /// deletion are skipped when it is null.
        /// </summary>
        private readonly Repositories.PieceJointeRepository _pieceJointeStore;
        private readonly Repositories.ContactRepository _store;
        #endregion

        /// <summary>
        /// All six dependencies are resolved here from the lifetime scope, so each one must be
        /// registered in that scope before the service is constructed.
        /// </summary>
        public ContactService(ILifetimeScope scope) : base(scope)
        {
            _webServiceContacts = Scope.Resolve<IWebServiceContacts>();

            _store = Scope.Resolve<Repositories.ContactRepository>();
            _configStore = Scope.Resolve<Repositories.ContactConfigurationRepository>();
            _pieceJointeStore = Scope.Resolve<Repositories.PieceJointeRepository>();
            _wkfConfigStore = Scope.Resolve<Repositories.AffaireWorkflowConfigurationRepository>();
            _wkfConfigMailStore = Scope.Resolve<Repositories.AffaireWorkflowConfigurationMailRepository>();
        }

        /// <summary>
        /// Sets the affaire's last contacts sync time to null; this class only writes that value
        /// and never reads it back.
        /// </summary>
        public void ForceNextRefreshForAffaire(int id)
        {
            AffairesService.LastContactsSyncSet(id, null);
        }

        #region Repository touchers
        /// <summary>
        /// Runs synchronously and ignores the token; a missing id yields a completed task whose
        /// result is null, with no attachment lookup.
        /// </summary>
        public Task<IContact> OneAsync(int id, CancellationToken token)
        {
            var ret = _store.OneById(id);

            if (ret != null)
                ret = FillPiecesJointes(ret);
            return Task.FromResult((IContact)ret);
        }

        /// <summary>
        /// Compiles because IContact converts to IEchange, so the IEnumerable&lt;IContact&gt; is
        /// returned as is through covariance.
        /// </summary>
        public async Task<IEnumerable<IEchange>> MeAsEchangeAsync(CancellationToken ct = default(CancellationToken))
            => await MeAsync(ct).ConfigureAwait(false);

        /// <summary>
        /// Online, a successful fetch is persisted and returned as received. A failed or null fetch
        /// falls through to ContactAtraiter, as does an offline GetAllContact that returns null or
        /// throws.
        /// </summary>
        public async Task<IEnumerable<IContact>> MeAsync(CancellationToken ctk = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                IEnumerable<IContact> ret = null;

                try
                {
                    ret = await _webServiceContacts.ContactMe(ctk);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }

                if (ret != null)
                {
                    // The database writes run on the thread pool but are awaited, so the local
                    // store is up to date before the server list is returned.
                    await Task.Run(() => InsertOrUpdate(ret));
                    // The server's contacts already carry their attachments.
                    return ret;
                }
            }
            else
            {
                try
                {
                    var all = _store.GetAllContact();
                    if (all != null)
                        return await FillPiecesJointesAsync(all);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }
            }

            // This call is outside any try block, so an exception raised here reaches the caller
            // even after an earlier one was only logged.
            return await FillPiecesJointesAsync(_store.ContactAtraiter());
        }

        private void InsertOrUpdate(IEnumerable<IContact> ret)
        {
            if (ret == null)
                return;

            foreach (var contact in ret)
            {
                _store.FullInsertOrUpdate(contact);
                // Marks each attachment NoAction before it is stored, because these copies come
                // straight from the server.
                contact.PiecesJointes.TouchCollection(SyncStatus.NoAction);
                _pieceJointeStore?.FullInsertUpdateForEchange(contact);
            }
        }
        #endregion

        public IEnumerable<IContact> AllPendingNew() => _store.AllPendingNew();
        public IEnumerable<IContact> AllPendingModified() => _store.AllPendingModified();

        #region List
        /// <summary>
        /// Unlike MeAsync, an online failure returns null with no local fallback. An online success
        /// does not return the server list: the loop stores it and the method returns the local
        /// rows reread by AffaireId.
        /// </summary>
        public async Task<IEnumerable<IContact>> AffaireAsync(int id, CancellationToken ctk = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                IEnumerable<IContact> ret = null;

                try
                {
                    ret = await _webServiceContacts.ContactAffaire(id, ctk);
                }
                catch (TaskCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }

                if (ret == null)
                    return null;

                // Performs the same steps as InsertOrUpdate, inlined.
                await Task.Run(() =>
                {
                    foreach (var contact in ret)
                    {
                        _store.FullInsertOrUpdate(contact);
                        contact.PiecesJointes.TouchCollection(SyncStatus.NoAction);
                        _pieceJointeStore?.FullInsertUpdateForEchange(contact);
                    }
                });
            }
            else
            {
                // If this guarded read throws or returns null, the read is repeated unguarded
                // below, so a second failure propagates.
                IReadOnlyList<Model.Contact> x = null;
                try
                {
                    x = _store.AllByIdAffaire(id);
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }

                if (x != null)
                {
                    return await FillPiecesJointesAsync(x);
                }
            }

            return await FillPiecesJointesAsync(_store.AllByIdAffaire(id));
        }

        /// <summary>
        /// Online, exceptions from the web call are not caught and propagate to the caller. A
        /// successful result is marked NoAction, force-stored, and its attachments stored.
        /// </summary>
        public async Task<IContact> DeposeAsync(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default(CancellationToken))
        {
            // Si on est en ligne deposé
            if (ConnectivityService.IsConnected)
            {
                var ret = await _webServiceContacts.ContactDepose(contact, piecesJointes, ctk);

                if (ret == null)
                    return null;

                ret.Touch(SyncStatus.NoAction);
                _store.FullForceInsertOrUpdate(ret);
                ret.PiecesJointes.TouchCollection(SyncStatus.NoAction);
                _pieceJointeStore?.FullInsertUpdateForEchange(ret);

                return ret;
            }

            // Si on est pas en ligne mais qu'il sagit d'un nouveau contact on le sauve en local
            if (contact.Id == 0)
                return SaveLocal(contact, piecesJointes);

            // Si on est pas en ligne et que le contact est déjà sur le serveur alors on le renvois tel quel, 
            // pour éviter de le perdre, il apparaitra toujours comme attendant, mais restera pas pour ça
            return contact;
        }
        /// <summary>
        /// Builds a new Model.Contact from the input, gives it the next local-only id and the
        /// DownloadAndUploadRequired status, then stores its attachments as pending under that new
        /// id. The returned object carries the new id; the caller's contact object is not the one
        /// returned.
        /// </summary>
        public IContact SaveLocal(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes)
        {
            // Si on est pas connecté on sauve tel quel en attendant de la retransmettre plus tard
            var l = new Model.Contact(contact) { Id = _store.NextFreeLocalOnlyId() }.Touch(SyncStatus.DownloadAndUploadRequired);
            _store.FullForceInsertOrUpdate(l);

            _pieceJointeStore?.FullInsertPendingForEchange(l, piecesJointes);
            return l;
        }

        /// <summary>
        /// Online, it behaves like DeposeAsync but calls ContactReply. Offline, it stores the reply
        /// through UpdateReponse on the existing contact without touching its status and queues its
        /// attachments as pending under contact.Id.
        /// </summary>
        public async Task<IContact> ReponseAsync(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
            {
                var ret = await _webServiceContacts.ContactReply(contact, piecesJointes, ctk);
                if (ret == null)
                    return null;

                ret.Touch(SyncStatus.NoAction);
                _store.FullForceInsertOrUpdate(ret);
                ret.PiecesJointes.TouchCollection(SyncStatus.NoAction);
                _pieceJointeStore?.FullInsertUpdateForEchange(ret);
                return ret;
            }

            // Si on est pas connecté on sauve tel quel en attendant de la retransmettre plus tard
            _store.UpdateReponse(contact);
            _pieceJointeStore?.FullInsertPendingForEchange(contact, piecesJointes);
            return contact;
        }

        #endregion

        /// <summary>
        /// Online, a failed fetch returns null rather than cached data. Offline, a store error is
        /// logged and then rethrown.
        /// </summary>
        public async Task<IEnumerable<IPrestationMailResolverResult>> ConfigurationAsync(int id,
            CancellationToken ctk = default(CancellationToken))
        {
            if (ConnectivityService.IsConnected)
                return await PrestationMailResolverResults(id, ctk);

            try
            {
                return _configStore.AllByIdAffaire(id);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                throw;
            }
        }

        private async Task<IEnumerable<IPrestationMailResolverResult>> PrestationMailResolverResults(int id, CancellationToken ctk)
        {
            IEnumerable<IPrestationMailResolverResult> ret = null;

            try
            {
                ret = await _webServiceContacts.ContactConfigurationAllAffaire(id, ctk);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Error($"Impossible de récuperer la configuration : {e}");
            }

            if (ret == null)
                return null;

            // Materializes the results once, reusing them if they are already an array, so the
            // store insert and the return value see the same items without enumerating twice.
            var affaireContactConfigurations = ret as IPrestationMailResolverResult[] ?? ret.ToArray();
            _configStore.FullInsertOrUpdate(id, affaireContactConfigurations);

            // The resolution sync time is recorded in UTC, and only after the configurations have
            // been stored.
            AffairesService.LastContactsResolutionSyncSet(id, DateTime.UtcNow);

            return affaireContactConfigurations;
        }

        #region Supprimer
        /// <summary>
        /// Passes the same id to the attachment store's DeleteById.
        /// </summary>
        public void DeleteById(int id)
        {
            _store.DeleteById(id);
            if (_pieceJointeStore != null)
                _pieceJointeStore.DeleteById(id);
        }
        #endregion

        #region PJ
        /// <summary>
        /// Appends the stored attachments for the contact's id to its PiecesJointes rather than
        /// replacing them.
        /// </summary>
        private Model.Contact FillPiecesJointes(Model.Contact ret)
        {
            if (_pieceJointeStore != null)
                ret.PiecesJointes.AddRange(_pieceJointeStore.AllByEchangeId(ret.Id).Select(PieceJointe.FromContract));
            return ret;
        }

        /// <summary>
        /// Mutates and returns the same list. A null list throws only when the attachment store
        /// exists, because the early return skips the loop otherwise.
        /// </summary>
        public IReadOnlyList<Model.Contact> FillPiecesJointes(IReadOnlyList<Model.Contact> ret)
        {
            if (_pieceJointeStore == null)
                return ret;

            foreach (var contact in ret)
                contact.PiecesJointes.AddRange(
                    _pieceJointeStore.AllByEchangeId(contact.Id).Select(PieceJointe.FromContract));

            return ret;
        }

        /// <summary>
        /// Runs the synchronous fill on the thread pool, and skips the thread hop entirely when
        /// there is no attachment store.
        /// </summary>
        public async Task<IReadOnlyList<Model.Contact>> FillPiecesJointesAsync(IReadOnlyList<Model.Contact> ret)
        {
            if (_pieceJointeStore == null)
                return ret;

            return await Task.Run(() => FillPiecesJointes(ret));
        }
        #endregion

        /// <summary>
        /// Offline returns the cached rows; online, a failed fetch returns null without touching
        /// the cache.
        /// </summary>
        public async Task<IEnumerable<IAffaireWorkflowConfiguration>> GetAffaireWorkflowConfigurationContact(int affaireId, CancellationToken ctk = default(CancellationToken))
        {
            if (!ConnectivityService.IsConnected)
            {
                var c = _wkfConfigStore.AllByAffaireId(affaireId);
                return c;
            }

            IEnumerable<IAffaireWorkflowConfiguration> ret = null;

            try
            {
                ret = await _webServiceContacts.GetAffaireWorkflowConfigurationContact(affaireId, ctk);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Error($"Impossible de récuperer la configuration : {e}");
            }

            // Only a non-null result reaches the delete, so a failed fetch leaves the existing
            // cache intact.
            if (ret == null)
                return null;

            //DELETE AffaireWorkflowConfiguration BY AffaireId
            _wkfConfigStore.DeleteByAffaireId(affaireId);

            // The delete happens before the insert, so the cache holds exactly the server's rows:
            // three cached rows and two returned by the server leave two.
            var affaireWorkflowConfigurations = ret as IAffaireWorkflowConfiguration[] ?? ret.ToArray();

            _wkfConfigStore.Insert(affaireWorkflowConfigurations);

            return affaireWorkflowConfigurations;
        }

        public async Task<IEnumerable<IAffaireWorkflowConfigurationMail>> GetAffaireWorkflowConfigurationMailContact(int affaireId, int affaireEtapeId, int workflowEtapeId, CancellationToken ctk = default(CancellationToken))
        {
            // This key is used for both the offline lookup and the delete, so both match on the
            // same affaire, affaire step and workflow step ids.
            AffaireWorkflowConfiguration wkfConfig = new AffaireWorkflowConfiguration()
            {
                AffaireId = affaireId, 
                AffaireEtapeId = affaireEtapeId,
                WorkflowEtapeId = workflowEtapeId
            };
            
            if (!ConnectivityService.IsConnected)
            {
                var c = _wkfConfigMailStore.AllByConfiguration(wkfConfig);
                return c;
            }

            IEnumerable<IAffaireWorkflowConfigurationMail> ret = null;
            
            try
            {
                ret = await _webServiceContacts.GetAffaireWorkflowConfigurationMailContact(affaireId, affaireEtapeId, workflowEtapeId, ctk);
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Error($"Impossible de récuperer les mails configuration : {e}");
            }

            if (ret == null)
                return null;

            // Clears only the mails for this affaire, affaire step and workflow step before
            // inserting the fresh ones, leaving other steps' cached mails in place.
            _wkfConfigMailStore.DeleteByConfiguration(wkfConfig);

            var affaireWorkflowConfigurationMails = ret as IAffaireWorkflowConfigurationMail[] ?? ret.ToArray();
            _wkfConfigMailStore.Insert(affaireWorkflowConfigurationMails);

            return affaireWorkflowConfigurationMails;
        }
    }
}
