using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Client for the "RelevesContradictoires" controller.
    /// </summary>
    internal class WebServiceRelevesContradictoires : WebServiceBase, IWebServiceRelevesContradictoires
    {
        protected override string Controller => "RelevesContradictoires";

        public WebServiceRelevesContradictoires(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<ApiRelevesContradictoiresInfoResult> RelevesContradictoiresInfoFromCommandeId(int idCommande, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "InfoFromCommande",
                UrlQueryParams = new Dictionary<string, object> { { nameof(idCommande), idCommande } }
            };

            return await GetDataWithRequestAsync<ApiRelevesContradictoiresInfoResult>(request, ctk);
        }
    }
}
