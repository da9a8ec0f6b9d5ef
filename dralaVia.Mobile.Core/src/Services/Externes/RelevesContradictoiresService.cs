/*
 * Fetches relevé-contradictoire info for a commande using a time-based cache. A static
 * WebApiCacheHistory, shared by all instances, decides for each commande id whether to answer from
 * the local repository or call the web service. Each web result is stored locally and its fetch is
 * recorded in that history.
 */
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Helpers;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories;

namespace dralaVia.Mobile.Core.Services.Externes
{
    public class RelevesContradictoiresService : DataServiceBase, IRelevesContradictoiresService
    {
        private readonly RelevesContradictoiresRepository _relevesContradictoiresStore;
        private readonly IWebServiceRelevesContradictoires _webServiceRelevesContradictoires;
        /// <summary>
        /// The history is static and created by the first constructor call, with
        /// CacheDurationAffaireCommande as its duration and that instance's connectivity service.
        /// Later instances reuse it as it is.
        /// </summary>
        private static WebApiCacheHistory<int> _rcDematInfoRequestsHistory;

        public RelevesContradictoiresService(ILifetimeScope scope) : base(scope)
        {
            _webServiceRelevesContradictoires = Scope.Resolve<IWebServiceRelevesContradictoires>();
            _relevesContradictoiresStore = Scope.Resolve<RelevesContradictoiresRepository>();

            var infoApp = Scope.Resolve<IInfoApp>();

            if (_rcDematInfoRequestsHistory == null)
            {
                _rcDematInfoRequestsHistory = new WebApiCacheHistory<int>(ConnectivityService,
                    infoApp.CacheDurationAffaireCommande);
            }
        }

        public async Task<ApiRelevesContradictoiresInfoResult> RelevesContradictoiresInfoFromCommandeId(
            int idCommande, bool force, CancellationToken token)
        {
            // When the history allows the cache for this id, with force passed through, the
            // repository's copy is returned with no network call.
            if (_rcDematInfoRequestsHistory.ShouldReturnCache(force, idCommande))
            {
                return _relevesContradictoiresStore.GetRelevesContradictoiresInfo(idCommande);
            }

            var dematInfo = await _webServiceRelevesContradictoires.RelevesContradictoiresInfoFromCommandeId(idCommande, token);

            // The result is stored before the fetch is recorded, so the next cache hit for this
            // commande finds the data in the repository.
            _relevesContradictoiresStore.AddOrUpdateReleveContradictoire(dematInfo);
            _rcDematInfoRequestsHistory.UpdateCacheInfo(idCommande);

            return dematInfo;
        }
    }
}
