using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Client for the "MarquagePiquetage" controller: marking-staking records and their files.
    /// </summary>
    internal class WebServiceMarquagePiquetage : WebServiceBase, IWebServiceMarquagePiquetage
    {
        protected override string Controller => "MarquagePiquetage";

        public WebServiceMarquagePiquetage(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IMarquagePiquetage>> ByAffaire(int idAffaire, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "ByAffaire",
                UrlQueryParams = new Dictionary<string, object> { { nameof(idAffaire), idAffaire } }
            };

            return await GetDataWithRequestAsync<IEnumerable<MarquagePiquetage>>(request, ctk);
        }

        /// <summary>
        /// The record and its new files in one multipart body; the server answers with the stored
        /// record and its id.
        /// </summary>
        public async Task<IMarquagePiquetage> Save(IMarquagePiquetage mp, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<IMarquagePiquetage>
            {
                Method = HttpMethod.Post,
                Action = "SaveMultipart",
                TypeData = TypeData.Multipart,
                Data = mp,
                PiecesJointes = BuildPieceJointeDictionary(piecesJointes)
            };

            return await GetDataWithRequestAsync<MarquagePiquetage, IMarquagePiquetage>(request, ctk);
        }

        public async Task<IMarquagePiquetage> GetMarquagePiquetage(int id, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "One",
                UrlQueryParams = new Dictionary<string, object> { { "id", id } }
            };

            return await GetDataWithRequestAsync<MarquagePiquetage>(request, ctk);
        }

        public async Task<IEnumerable<IMarquagePiquetageFile>> Files(int id, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "Files",
                Segments = new object[] { id }
            };

            return await GetDataWithRequestAsync<IEnumerable<MarquagePiquetageFile>>(request, ctk);
        }

        public async Task<IEnumerable<IMarquagePiquetageFile>> MarquagePiquetageAffaireFiles(int affaireId, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "AffaireFiles",
                Segments = new object[] { affaireId }
            };

            return await GetDataWithRequestAsync<IEnumerable<MarquagePiquetageFile>>(request, ctk);
        }

        public async Task<IEnumerable<IMarquagePiquetage>> Me(CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "Me"
            };

            return await GetDataWithRequestAsync<IEnumerable<MarquagePiquetage>>(request, ctk);
        }

        public async Task<bool> MarquagePiquetageDelete(int id, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Method = HttpMethod.Delete,
                Action = "Delete",
                Segments = new object[] { id }
            };

            return await GetDataWithRequestAsync<bool>(request, ctk);
        }
    }
}
