/*
 * Client for the EchangePointArret controller. It reads exchanges either by affaire or through the
 * GetLastPointArrets action, and it fetches the workflow configuration, creation parameters and
 * prestations used when building a PointArretApi. It also posts new points or replies together
 * with uploaded files. Each method builds one ApiRequestParameters and awaits the inherited
 * GetDataWithRequestAsync. None of these requests sets AcceptedReturnType, so each one uses the
 * request class's default for that property.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.EchangeInformation;
using Newtonsoft.Json.Linq;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceEchangePointArret : WebServiceBase, IWebServiceEchangePointArret
    {
        protected override string Controller => "EchangePointArret";

        public WebServiceEchangePointArret(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IEchangePointArret>> EchangePointArretByAffaire(int idAffaire, CancellationToken ctk = default(CancellationToken))
        {
            // The action is the literal "ByAffaire", so the method name and the endpoint name can
            // change independently.
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "ByAffaire",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "idAffaire", idAffaire }
                }
            };

            return await GetDataWithRequestAsync<IEnumerable<EchangePointArret>>(request, ctk);
        }

        public async Task<IEnumerable<IEchangePointArret>> EchangePointArretByLastSeenAffaire(bool includeBranchement, CancellationToken ctk = default(CancellationToken))
        {
            // includeBranchement is sent as a query flag. CountEchangePointArretByLastSeenAffaire
            // sends the same flag to a counting action, so passing the same value to both pairs a
            // count with its list.
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "GetLastPointArrets",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "includeBranchement", includeBranchement }
                }
            };

            return await GetDataWithRequestAsync<IEnumerable<EchangePointArret>>(request, ctk);
        }

        public async Task<int> CountEchangePointArretByLastSeenAffaire(bool includeBranchement, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "CountLastPointArrets",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "includeBranchement", includeBranchement }
                }
            };

            // The response body is read directly as an int.
            return await GetDataWithRequestAsync<int>(request, ctk);
        }

        public async Task<IEnumerable<WorkflowGroupeConfiguration>> GetAffaireWorkflowConfiguration(int affaireId, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = nameof(GetAffaireWorkflowConfiguration),
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "affaireId", affaireId }
                }
            };

            return await GetDataWithRequestAsync<IEnumerable<WorkflowGroupeConfiguration>>(request, ctk);
        }

        public async Task<CreatePointArretParameters> GetCreatePointArretParameters(int affaireEtapeId, CancellationToken ctk = default(CancellationToken))
        {
            // This lookup is keyed by affaireEtapeId, not affaireId like the workflow and
            // prestation lookups.
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = nameof(GetCreatePointArretParameters),
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "affaireEtapeId", affaireEtapeId }
                }
            };

            return await GetDataWithRequestAsync<CreatePointArretParameters>(request, ctk);
        }

        public async Task<IDictionary<string, string>> CreatePointArret(PointArretApi pointArretApi, List<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default(CancellationToken))
        {
            // Posts the point as multipart data with the given files, built from a plain list.
            // Create and Reply are built the same way and differ only in their action name.
            var request = new ApiRequestParameters<PointArretApi>
            {
                Method = System.Net.Http.HttpMethod.Post,
                Action = "Create",
                TypeData = TypeData.Multipart,
                Data = pointArretApi,
                PiecesJointes = BuildPieceJointeDictionary(piecesJointes)
            };

            // The returned string map is the server's reply, passed back unchanged.
            return await GetDataWithRequestAsync<IDictionary<string, string>, PointArretApi>(request, ctk);
        }

        public async Task<IDictionary<string, string>> ReplyPointArret(PointArretApi pointArretApi, List<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters<PointArretApi>
            {
                Method = System.Net.Http.HttpMethod.Post,
                Action = "Reply",
                TypeData = TypeData.Multipart,
                Data = pointArretApi,
                PiecesJointes = BuildPieceJointeDictionary(piecesJointes)
            };

            return await GetDataWithRequestAsync<IDictionary<string, string>, PointArretApi>(request, ctk);
        }

        public async Task<IEnumerable<CreatePointArretPrestation>> GetAffairePrestations(int affaireId, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = nameof(GetAffairePrestations),
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "affaireId", affaireId }
                }
            };

            return await GetDataWithRequestAsync<IEnumerable<CreatePointArretPrestation>>(request, ctk);
        }
    }
}
