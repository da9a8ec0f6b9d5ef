using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Api.Parameters;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.WebServices
{
    /// <summary>
    /// Client for the "Affaire" controller: affaires, their steps, files, orders and the map and
    /// search queries. Replies are read into the concrete model types.
    /// </summary>
    internal class WebServiceAffaires : WebServiceBase, IWebServiceAffaires
    {
        protected override string Controller => "Affaire";

        public WebServiceAffaires(ILifetimeScope scope) : base(scope)
        {
        }

        public async Task<IEnumerable<IAffaire>> AffairesMany(int[] ids, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<int[]>
            {
                Method = HttpMethod.Post,
                Action = "Many",
                TypeData = TypeData.Json,
                Data = ids
            };

            return await GetDataWithRequestAsync<IEnumerable<Affaire>, int[]>(request, ctk);
        }

        public async Task<IAffaire> AffairesOne(int id, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "One",
                Segments = new object[] { id }
            };

            return await GetDataWithRequestAsync<Affaire>(request, ctk);
        }

        public async Task<IAffaire> AffairesOne(string affaireNumber, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "ByNumero",
                UrlQueryParams = new Dictionary<string, object> { { "numeroAffaire", affaireNumber } }
            };

            return await GetDataWithRequestAsync<Affaire>(request, ctk);
        }

        public async Task<IEnumerable<IAffaireEtape>> AffaireEtapes(int id, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "Etapes",
                Segments = new object[] { id }
            };

            return await GetDataWithRequestAsync<IEnumerable<AffaireEtape>>(request, ctk);
        }

        public async Task AffaireUpdatePosition(int id, ApiLatLng position, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<ApiLatLng>
            {
                Method = HttpMethod.Post,
                Action = "UpdatePosition",
                Segments = new object[] { id },
                TypeData = TypeData.Json,
                Data = position
            };

            await GetContentRequestAsync(request, ctk);
        }

        /// <summary>
        /// A null max is sent as the bare name "?max", leaving the count to the server.
        /// </summary>
        public async Task<IEnumerable<IAffairePartial>> LastSeenAffaires(int? max = 10, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "LastSeen",
                UrlQueryParams = new Dictionary<string, object> { { nameof(max), max } }
            };

            return await GetDataWithRequestAsync<IEnumerable<AffairePartial>>(request, ctk);
        }

        /// <summary>
        /// The attachment itself is the data part, followed by its one file.
        /// </summary>
        public async Task<IPieceJointe> DeposePhotoMultipart(int idAffaire, IUploadPieceJointe pj, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<IUploadPieceJointe>
            {
                Method = HttpMethod.Post,
                Action = "DeposePhotoMultipart",
                Segments = new object[] { idAffaire },
                TypeData = TypeData.Multipart,
                Data = pj,
                PiecesJointes = BuildPieceJointeDictionary(new[] { pj })
            };

            return await GetDataWithRequestAsync<PieceJointe, IUploadPieceJointe>(request, ctk);
        }

        public async Task<IEnumerable<IApiAffaireCompteGestionResult>> AffaireCompteGestion(CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "CompteGestion"
            };

            return await GetDataWithRequestAsync<IEnumerable<ApiAffaireCompteGestionResult>>(request, ctk);
        }

        public async Task<IEnumerable<IAffairePartial>> AffaireSearch(ISearchModel model, IAffaireFilter filter, int skip, int take, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<object>
            {
                Method = HttpMethod.Post,
                Action = "Search",
                UrlQueryParams = new Dictionary<string, object> { { nameof(skip), skip }, { nameof(take), take } },
                TypeData = TypeData.Json,
                Data = new { Model = model, Filter = filter }
            };

            return await GetDataWithRequestAsync<IEnumerable<AffairePartial>, object>(request, ctk);
        }

        public async Task<IEnumerable<IAffairePartial>> AffaireNear(double lat, double lng, IAffaireFilter filter, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<IAffaireFilter>
            {
                Method = HttpMethod.Post,
                Action = "Near",
                UrlQueryParams = new Dictionary<string, object> { { nameof(lat), lat }, { nameof(lng), lng } },
                TypeData = TypeData.Json,
                Data = filter
            };

            return await GetDataWithRequestAsync<IEnumerable<AffairePartial>, IAffaireFilter>(request, ctk);
        }

        public async Task<IAffaireClusterResult> AffairesAroundClustered(IBoundedAffaireRequestParameters bounds, IAffaireFilter filter, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters<object>
            {
                Method = HttpMethod.Post,
                Action = "AroundClustered",
                TypeData = TypeData.Json,
                Data = new { Parameters = bounds, Filter = filter }
            };

            return await GetDataWithRequestAsync<AffaireClusterResult, object>(request, ctk);
        }

        public async Task<ApiCommandesResult> Commandes(int idAffaire, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "Commandes",
                Segments = new object[] { idAffaire }
            };

            return await GetDataWithRequestAsync<ApiCommandesResult>(request, ctk);
        }

        public async Task<ApiCommandeInfoResult> CommandesInfos(int idAffaire, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "CommandesInfos",
                Segments = new object[] { idAffaire }
            };

            return await GetDataWithRequestAsync<ApiCommandeInfoResult>(request, ctk);
        }

        public async Task<ApiCommandeInfoResult> CommandesWithRcDematInfos(int idAffaire, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "CommandesWithRcDematInfos",
                Segments = new object[] { idAffaire }
            };

            return await GetDataWithRequestAsync<ApiCommandeInfoResult>(request, ctk);
        }

        public async Task<IEnumerable<IAffaireFile>> FilesAffaire(int id, CancellationToken ctk = default)
        {
            var request = new ApiRequestParameters
            {
                Action = "Files",
                Segments = new object[] { id }
            };

            return await GetDataWithRequestAsync<IEnumerable<AffaireFile>>(request, ctk);
        }
    }
}
