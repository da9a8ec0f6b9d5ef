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
    /// Client for the "Workflow" controller: the workflow steps of an affaire, alone or with the
    /// affaire's steps and files.
    /// </summary>
    internal class WebServiceWorkflow : WebServiceBase, IWebServiceWorkflow
    {
        protected override string Controller => "Workflow";

        public WebServiceWorkflow(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IEtapeWorkflow>> WorkflowByIdAffaire(int idAffaire, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "ByAffaire",
                UrlQueryParams = new Dictionary<string, object> { { nameof(idAffaire), idAffaire } }
            };

            return await GetDataWithRequestAsync<IEnumerable<EtapeWorkflow>>(request, ctk);
        }

        public async Task<AffaireWorkflowWithFiles> WorkflowWithFilesByIdAffaire(int idAffaire, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "WithFilesByAffaire",
                UrlQueryParams = new Dictionary<string, object> { { nameof(idAffaire), idAffaire } }
            };

            return await GetDataWithRequestAsync<AffaireWorkflowWithFiles>(request, ctk);
        }
    }
}
