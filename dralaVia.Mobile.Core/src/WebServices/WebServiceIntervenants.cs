using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Client for the "Intervenant" controller: the people who may validate a marking-staking or a
    /// works-completion certificate.
    /// </summary>
    internal class WebServiceIntervenants : WebServiceBase, IWebServiceIntervenants
    {
        protected override string Controller => "Intervenant";

        public WebServiceIntervenants(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IIntervenantAffaire>> ListeValideursMarquagePiquetage(CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = nameof(ListeValideursMarquagePiquetage)
            };

            return await GetDataWithRequestAsync<IEnumerable<IntervenantAffaire>>(request, ctk);
        }

        public async Task<IEnumerable<IIntervenantAffaire>> ListeValideursAttestationAchevementTravaux(CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = nameof(ListeValideursAttestationAchevementTravaux)
            };

            return await GetDataWithRequestAsync<IEnumerable<IntervenantAffaire>>(request, ctk);
        }
    }
}
