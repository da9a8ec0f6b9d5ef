/*
 * Serves affaire data (jalons, compte gestion, search, OGED documents and commandes) from either
 * remote web services or local repositories. Branchement and CompteGestion choose the source from
 * ConnectivityService.IsConnected. OgedDocuments and the commande methods instead ask a
 * per-call-type request history, keyed by affaire id, whether to read the cache, passing the
 * caller's force flag. Successful web responses are written back to the repositories.
 * History-tracked calls then stamp their history, so later calls within the cache duration can be
 * served locally. The histories are static, so every instance of the service shares them.
 */
using Autofac;
using belvaRix.Contracts;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Api.Parameters;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Helpers;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.Services.Externes
{
    public class AffairesExterneService : DataServiceBase, IAffaireExterneService
    {
        /// <summary>
        /// Static so cache timestamps outlive any single service instance; each history is keyed by
        /// affaire id and covers one kind of request.
        /// </summary>
        private static WebApiCacheHistory<int> _commandeRequestsHistory;
        private static WebApiCacheHistory<int> _commandeInfoRequestsHistory;
        private static WebApiCacheHistory<int> _commandeWithRcDematInfoRequestsHistory;
        /// <summary>
        /// Uses CacheDurationOgedDocuments, while the three commande histories share
        /// CacheDurationAffaireCommande.
        /// </summary>
        private static WebApiCacheHistory<int> _ogedDocumentRequestHistory;

        private readonly AffairesExterneRepository _affairesExterneStore;
        private readonly IInfoApp _appInfo;
        private readonly BranchementPjRepository _branchementPjRepository;
        private readonly IWebServiceAffaires _webServiceAffaires;
        private readonly IWebServiceBranchement _webServiceBranchement;

        /// <summary>
        /// The null checks mean only the first constructed instance creates the histories; later
        /// instances reuse them with the durations read from that first instance's IInfoApp.
        /// </summary>
        public AffairesExterneService(ILifetimeScope scope) : base(scope)
        {
            _webServiceAffaires = Scope.Resolve<IWebServiceAffaires>();
            _webServiceBranchement = Scope.Resolve<IWebServiceBranchement>();
            _branchementPjRepository = Scope.Resolve<BranchementPjRepository>();
            _appInfo = Scope.Resolve<IInfoApp>();
            _affairesExterneStore = Scope.Resolve<AffairesExterneRepository>();
            if (_commandeRequestsHistory == null)
            {
                _commandeRequestsHistory = new WebApiCacheHistory<int>(ConnectivityService, _appInfo.CacheDurationAffaireCommande);
            }
            if (_commandeInfoRequestsHistory == null)
            {
                _commandeInfoRequestsHistory = new WebApiCacheHistory<int>(ConnectivityService, _appInfo.CacheDurationAffaireCommande);
            }
            if (_commandeWithRcDematInfoRequestsHistory == null)
            {
                _commandeWithRcDematInfoRequestsHistory = new WebApiCacheHistory<int>(ConnectivityService, _appInfo.CacheDurationAffaireCommande);
            }
            if (_ogedDocumentRequestHistory == null)
            {
                _ogedDocumentRequestHistory = new WebApiCacheHistory<int>(ConnectivityService, _appInfo.CacheDurationOgedDocuments);
            }
        }

        /// <summary>
        /// Offline, the local store is paged by date, skip and take only; numContrat reaches only
        /// the web service.
        /// </summary>
        public async Task<IList<AffaireJalons>> Branchement(CancellationToken ctk, DateTime date, string numContrat, int skip, int take)
        {
            if (!ConnectivityService.IsConnected)
            {
                return _affairesExterneStore.GetAffaireJalonsForDate(date, skip, take).ToArray();
            }

            var response = (await _webServiceBranchement.Branchement(date, numContrat, skip, take, ctk))?.ToArray();
            // The online page is saved locally before being returned so it is available on a later
            // offline call; the ?. lets a null web result pass through as null.
            _affairesExterneStore.FullInsertOrUpdateJalons(response);
            return response;
        }

        public async Task<AffaireJalons> Branchement(CancellationToken ctk, int affaireId)
        {
            if (!ConnectivityService.IsConnected)
            {
                return _affairesExterneStore.GetAffaireJalons(affaireId);
            }

            // Online, the single affaire's jalons are fetched and upserted into the store before
            // being returned.
            var local = await _webServiceBranchement.Branchement(affaireId, ctk);
            _affairesExterneStore.InsertOrUpdateJalon(local);
            return local;
        }

        /// <summary>
        /// Offline always reads the local set. Online without forceRefresh, the local set is still
        /// preferred unless it is empty. Only a forced refresh or an empty store reaches the web
        /// service.
        /// </summary>
        public async Task<IEnumerable<IApiAffaireCompteGestionResult>> CompteGestion(CancellationToken ctk, bool forceRefresh)
        {
            if (!ConnectivityService.IsConnected)
            {
                return _affairesExterneStore.AllFromCompteGestion().ToArray();
            }

            if (!forceRefresh)
            {
                var localCg = _affairesExterneStore.AllFromCompteGestion().ToArray();
                if (localCg.Any())
                {
                    return localCg;
                }
            }

            try
            {
                // Distinct removes duplicate results before the whole local compte gestion set is
                // replaced with the fetched one.
                var webService = (await _webServiceAffaires.AffaireCompteGestion(ctk))?.Distinct().ToArray();
                _affairesExterneStore.FullReplaceAffaireCompteGestion(webService);
                return webService;
            }
            catch (TaskCanceledException)
            {
                // Cancellation is rethrown here, ahead of the general handler, so it is not logged
                // as an error; other failures are logged, then rethrown.
                throw;
            }
            catch (Exception ex)
            {
                Logger?.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Always queries the web service, with no offline fallback and no local storage of
        /// results.
        /// </summary>
        public async Task<IEnumerable<IAffairePartial>> Search(CancellationToken ctk, ISearchModel model, IAffaireFilter filter, int skip, int take)
        {
            try
            {
                return (await _webServiceAffaires.AffaireSearch(model, filter, skip, take, ctk))?.ToArray();
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                Logger?.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Neither cached nor stored; a null web result stays null.
        /// </summary>
        public async Task<IEnumerable<IAffairePartial>> AffaireNear(CancellationToken ctk, double lat, double lng, IAffaireFilter filter)
            => (await _webServiceAffaires.AffaireNear(lat, lng, filter, ctk))?.ToArray();

        /// <summary>
        /// Returns the web service task directly, without awaiting it.
        /// </summary>
        public Task<IAffaireClusterResult> GetAffairesAroundClustered(CancellationToken ctk, IAffaireFilter filter, BoundedAffaireRequestParameters bounds)
            => _webServiceAffaires.AffairesAroundClustered(bounds, filter, ctk);

        public async Task<OgedPieceJointeResultApi> OgedDocuments(CancellationToken ctk, int affaireId, bool force, TypeModeleDocumentOgedEnum typeModelDoc)
        {
            // When the history allows the cache, the stored result for this affaire is returned
            // without any web call.
            if (_ogedDocumentRequestHistory.ShouldReturnCache(force, affaireId))
            {
                return _branchementPjRepository.GetOgedPieceJointeResultApiFromCache(affaireId);
            }
            var response = await _webServiceBranchement.OgedDocuments(affaireId, typeModelDoc, ctk);
            // An error response is returned as is, without storing or stamping the history, so the
            // next call tries the web service again.
            if (response.Error)
            {
                return response;
            }
            // Attachments and prestations are both stored before the history is stamped, so a
            // cache hit finds both.
            _branchementPjRepository.FullOgedDocuments(response.PJs, affaireId, true);
            _branchementPjRepository.FullPrestations(response.Prestations, affaireId);
            _ogedDocumentRequestHistory.UpdateCacheInfo(affaireId);
            return response;
        }

        #region Commandes

        public async Task<ApiCommandesResult> Commandes(int affaireId, bool force, CancellationToken token)
        {
            // With ERC disabled or commandes hidden in settings, an empty result for the affaire
            // is returned without touching the cache or the web service.
            if (!_appInfo.EnableErc || !Settings.Current.CanDisplayCommandes)
            {
                return await Task.FromResult(new ApiCommandesResult(affaireId));
            }

            if (_commandeRequestsHistory.ShouldReturnCache(force, affaireId))
            {
                return _affairesExterneStore.GetCommandes(affaireId);
            }

            try
            {
                var response = await _webServiceAffaires.Commandes(affaireId, token);
                _affairesExterneStore.AddOrUpdateCommande(response);
                _commandeRequestsHistory.UpdateCacheInfo(affaireId);
                return response;
            }
            catch (ApiForbiddenException)
            {
                return new ApiCommandesResult(affaireId);
            }
        }

        public async Task<ApiCommandeInfoResult> CommandesInfos(int affaireId, bool force, CancellationToken token)
        {
            if (_commandeInfoRequestsHistory.ShouldReturnCache(force, affaireId))
            {
                return _affairesExterneStore.GetCommandesInfos(affaireId);
            }
            // There is no exception handling here, so web failures reach the caller and the
            // history keeps its previous state.
            var response = await _webServiceAffaires.CommandesInfos(affaireId, token);
            _affairesExterneStore.AddOrUpdateCommandesInfos(response);
            _commandeInfoRequestsHistory.UpdateCacheInfo(affaireId);
            return response;
        }

        /// <summary>
        /// Reads only the local store, so it returns what earlier Commandes or info calls saved.
        /// </summary>
        public ICommandeBasicInfo CommandeInfoFromCache(int affaireId, string numeroCommande)
        {
            return _affairesExterneStore.GetCommandeInfo(affaireId, numeroCommande);
        }

        public async Task<ApiCommandeInfoResult> CommandesWithRcDematInfos(int idAffaire, bool force, CancellationToken token)
        {
            if (_commandeWithRcDematInfoRequestsHistory.ShouldReturnCache(force, idAffaire))
            {
                return _affairesExterneStore.GetCommandesWithRcDematInfos(idAffaire);
            }
            var response = await _webServiceAffaires.CommandesWithRcDematInfos(idAffaire, token);
            // Saved through the same AddOrUpdateCommandesInfos as CommandesInfos, but the cache
            // decision uses its own history.
            _affairesExterneStore.AddOrUpdateCommandesInfos(response);
            _commandeWithRcDematInfoRequestsHistory.UpdateCacheInfo(idAffaire);
            return response;
        }

        #endregion Commandes
    }
}
