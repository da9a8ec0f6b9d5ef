/*
 * Client for the FicheComptage controller. It fetches fiches by affaire, one fiche by id, or a
 * template. It also pulls the TypeCompteur and ConstructeurDisjoncteur lists from a lastUpdate
 * date, saves a fiche as JSON, and submits one by id. Each method fills one ApiRequestParameters
 * and awaits GetDataWithRequestAsync, reading into the concrete contract classes while returning
 * their interfaces.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceFicheComptage : WebServiceBase, IWebServiceFicheComptage
    {
        protected override string Controller => "FicheComptage";

        public WebServiceFicheComptage(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IFicheComptage>> ByAffaireFicheComptage(int idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "ByAffaire",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "idAffaire", idAffaire },
                    { "typeUtilisation", typeUtilisation }
                },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<IEnumerable<belvaRix.Contracts.Model.FicheComptage.FicheComptage>>(request, ctk);
        }

        public async Task<FicheComptageResponse> OnlineSave(IFicheComptage ficheComptage, TypeSaveFichesComptages saveType, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters<IFicheComptage> request = new ApiRequestParameters<IFicheComptage>
            {
                Method = System.Net.Http.HttpMethod.Post,
                Action = "Save",
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"saveType", saveType }
                },
                TypeData = TypeData.Json,
                Data = ficheComptage
            };

            return await GetDataWithRequestAsync<FicheComptageResponse, IFicheComptage>(request, ctk);
        }

        public async Task<IFicheComptage> GetFicheComptage(int id, bool partial = false, CancellationToken ctk = default(CancellationToken))
        {
            // partial defaults to false and is always sent as a query value along with id.
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = "One",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "id", id },
                    { "partial", partial }
                }
            };

            return await GetDataWithRequestAsync<belvaRix.Contracts.Model.FicheComptage.FicheComptage>(request, ctk);
        }

        public async Task<IFicheComptage> GetFicheComptageTemplate(int idAffaire, TypeUtilisationEnum typeUtilisation, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters request = new ApiRequestParameters
            {
                Action = nameof(GetFicheComptageTemplate),
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "idAffaire", idAffaire},
                    { "typeUtilisation", typeUtilisation }
                }
            };
            return await GetDataWithRequestAsync<belvaRix.Contracts.Model.FicheComptage.FicheComptage>(request, ctk);
        }

        public async Task<IEnumerable<ITypeCompteur>> GetTypeCompteurList(System.DateTime? lastUpdate, CancellationToken ctk = default(CancellationToken))
        {
            // lastUpdate is nullable and is placed in the query as given. The result is read as a
            // List and returned as IEnumerable<ITypeCompteur> through covariance.
            var request = new ApiRequestParameters
            {
                Action = "GetTypeCompteurListFromLastUpdate",
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"lastUpdate", lastUpdate }
                }
            };

            return await GetDataWithRequestAsync<List<TypeCompteur>>(request, ctk);
        }

        public async Task<IEnumerable<IConstructeurDisjoncteur>> GetConstructeurDisjoncteurList(System.DateTime? lastUpdate, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = "GetConstructeurDisjoncteurListFromLastUpdate",
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"lastUpdate", lastUpdate }
                }
            };

            return await GetDataWithRequestAsync<List<ConstructeurDisjoncteur>>(request, ctk);
        }

        public async Task<ResponseValidity> SubmitFc(int fcId, CancellationToken ctk = default(CancellationToken))
        {
            // A POST whose only input is fcId in the query string. The ResponseValidity reply goes
            // back to the caller unchanged.
            ApiRequestParameters request = new ApiRequestParameters
            {
                Method = System.Net.Http.HttpMethod.Post,
                Action = "Submit",
                UrlQueryParams = new Dictionary<string, object>
                {
                    { "fcId", fcId }
                }
            };
            return await GetDataWithRequestAsync<ResponseValidity>(request, ctk);
        }
    }
}
