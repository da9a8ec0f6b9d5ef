/*
 * Wraps the CoordinationSecurite server controller. Each method fills one ApiRequestParameters
 * with an action name and either path segments or query values, then awaits the inherited
 * GetDataWithRequestAsync or GetContentRequestAsync, passing the caller's cancellation token. The
 * read methods ask for protobuf when the server can supply it. The two save methods post their
 * model as multipart data, with files gathered by BuildPieceJointeDictionary. The class holds no
 * fields of its own; everything it needs comes from the lifetime scope given to the base class.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Core.Configuration;
using Flurl.Util;

namespace dralaVia.Mobile.Core.WebServices
{
    internal class WebServiceCoordinationSecurite : WebServiceBase, IWebServiceCoordinationSecurite
    {
        protected override string Controller => "CoordinationSecurite";

        public WebServiceCoordinationSecurite(ILifetimeScope scope) : base(scope)
        {
        }

        /// <summary>
        /// The action comes from nameof, so renaming this method also changes the endpoint it
        /// calls.
        /// </summary>
        public async Task<IInspectionCommunePrealable> One(int id, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = nameof(One),
                Segments = new object[] { id.ToString(CultureInfo.InvariantCulture) },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            // The response is read into the concrete InspectionCommunePrealable class and returned
            // through its interface.
            return await GetDataWithRequestAsync<InspectionCommunePrealable>(request, ctk);
        }

        /// <summary>
        /// Sends the inspection and two sets of files in one multipart POST. pjs and pjsRisques
        /// each map an int key to a list of uploads.
        /// </summary>
        public async Task<IInspectionCommunePrealable> SaveICP(IInspectionCommunePrealable icp, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjsRisques, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters<IInspectionCommunePrealable>
            {
                Method = System.Net.Http.HttpMethod.Post,
                Action = nameof(SaveICP),
                TypeData = TypeData.Multipart,
                Data = icp,
                PiecesJointes = BuildPieceJointeDictionary(pjs)
            };

            // Risk files are merged into the dictionary built from pjs. Their names are made from
            // the key and the file name, so key 3 with "plan.pdf" gives "3#R_plan.pdf". Unlike
            // SaveFAR, this step does not depend on any setting.
            request.PiecesJointes.Merge(BuildPieceJointeDictionary(pjsRisques, (key, pj) => $"{key}#R_{pj.Filename}"));

            // The first type argument is the class the response is read into; the second is the
            // type of the posted data.
            return await GetDataWithRequestAsync<InspectionCommunePrealable, IInspectionCommunePrealable>(request, ctk);
        }

        public async Task<IFicheAnalyseRisques> OneFAR(int id, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = nameof(OneFAR),
                Segments = new object[] { id.ToString(CultureInfo.InvariantCulture) },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<FicheAnalyseRisques>(request, ctk);
        }

        public async Task<IFicheAnalyseRisques> SaveFAR(IFicheAnalyseRisques far, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, CancellationToken ctk = default(CancellationToken))
        {
            ApiRequestParameters<IFicheAnalyseRisques> request = new ApiRequestParameters<IFicheAnalyseRisques>
            {
                Method = System.Net.Http.HttpMethod.Post,
                Action = nameof(SaveFAR),
                TypeData = TypeData.Multipart,
                Data = far
            };

            // Files are attached only when EnablePiecesJointesRisques is on. Otherwise pjs is
            // ignored and PiecesJointes keeps whatever default the request class gives it.
            if (Settings.Current.EnablePiecesJointesRisques)
            {
                request.PiecesJointes = BuildPieceJointeDictionary(pjs);
            }

            return await GetDataWithRequestAsync<FicheAnalyseRisques, IFicheAnalyseRisques>(request, ctk);
        }

        public async Task<IEnumerable<ICoordinationSecuriteFile>> DocumentsCoordination(int idAffaire, CancellationToken ctk = default(CancellationToken))
        {
            // Unlike One and OneFAR, idAffaire travels in the query string rather than in the
            // path.
            var request = new ApiRequestParameters
            {
                Action = nameof(DocumentsCoordination),
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"idAffaire", idAffaire }
                },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<IEnumerable<CoordinationSecuriteFile>>(request, ctk);
        }

        public async Task ICPDeletePieceJointe(int id, CancellationToken ctk = default(CancellationToken))
        {
            // The action is a literal because the endpoint name differs from this method's name.
            // The DELETE response content is awaited and then discarded.
            var request = new ApiRequestParameters
            {
                Method = System.Net.Http.HttpMethod.Delete,
                Action = "DeletePieceJointe",
                Segments = new object[] { id.ToString(CultureInfo.InvariantCulture) }
            };

            await GetContentRequestAsync(request, ctk);
        }

        public async Task<Dictionary<int, string>> GetICPAvailables(int idAffaire, CancellationToken ctk = default(CancellationToken))
        {
            // This sends the same idAffaire query as GetFARAvailables, to a different action. The
            // reply is read as a map from int keys to strings.
            var request = new ApiRequestParameters
            {
                Action = nameof(GetICPAvailables),
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"idAffaire", idAffaire }
                },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<Dictionary<int, string>>(request, ctk);
        }

        public async Task<Dictionary<int, string>> GetFARAvailables(int idAffaire, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = nameof(GetFARAvailables),
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"idAffaire", idAffaire }
                },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<Dictionary<int, string>>(request, ctk);
        }

        public async Task<IEnumerable<ITypeSousCategorieRisque>> GetSousCategoriesAvailables(int idplaque, CancellationToken ctk = default(CancellationToken))
        {
            // Both category lookups filter by idplaque. The concrete lists are returned under the
            // interface element types through IEnumerable covariance.
            var request = new ApiRequestParameters
            {
                Action = nameof(GetSousCategoriesAvailables),
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"idplaque", idplaque }
                },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<IEnumerable<TypeSousCategorieRisque>>(request, ctk);
        }

        public async Task<IEnumerable<ITypeCategorieRisque>> GetCategoriesAvailables(int idplaque, CancellationToken ctk = default(CancellationToken))
        {
            var request = new ApiRequestParameters
            {
                Action = nameof(GetCategoriesAvailables),
                UrlQueryParams = new Dictionary<string, object>
                {
                    {"idplaque", idplaque }
                },
                AcceptedReturnType = AcceptedReturnType.ProtoIfAvailable
            };

            return await GetDataWithRequestAsync<IEnumerable<TypeCategorieRisque>>(request, ctk);
        }
    }
}
