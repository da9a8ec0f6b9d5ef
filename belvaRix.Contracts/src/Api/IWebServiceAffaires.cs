/*
 * Declares the asynchronous calls for affaires: fetching one or many, their étapes, files and
 * commandes, updating a position, uploading a photo, text search, and map queries near a point or
 * inside bounds. Every method returns a Task and takes a CancellationToken that defaults to none
 * when omitted.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Api.Parameters;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceAffaires
    {
        Task<IEnumerable<IAffaire>> AffairesMany(int[] ids, CancellationToken ctk = default);

        Task<IAffaire> AffairesOne(int id, CancellationToken ctk = default);
        /// <summary>
        /// This overload looks up the affaire by a number string instead of the int id, and returns
        /// the same IAffaire type.
        /// </summary>
        Task<IAffaire> AffairesOne(string affaireNumber, CancellationToken ctk = default);
        Task<IEnumerable<IAffaireEtape>> AffaireEtapes(int id, CancellationToken ctk = default);
        Task AffaireUpdatePosition(int id, ApiLatLng position, CancellationToken ctk = default);
        /// <summary>
        /// max is a nullable int that defaults to 10 when omitted, so omitting it and passing null
        /// explicitly are different calls.
        /// </summary>
        Task<IEnumerable<IAffairePartial>> LastSeenAffaires(int? max = 10, CancellationToken ctk = default);
        Task<IPieceJointe> DeposePhotoMultipart(int idAffaire, IUploadPieceJointe pj, CancellationToken ctk = default);
        Task<IEnumerable<IApiAffaireCompteGestionResult>> AffaireCompteGestion(CancellationToken ctk = default);
        /// <summary>
        /// skip and take page the results; for example, skip 20 with take 10 asks for the third
        /// page of ten.
        /// </summary>
        Task<IEnumerable<IAffairePartial>> AffaireSearch(ISearchModel model, IAffaireFilter filter, int skip, int take, CancellationToken ctk = default);
        Task<IEnumerable<IAffairePartial>> AffaireNear(double lat, double lng, IAffaireFilter filter, CancellationToken ctk = default);
        Task<IAffaireClusterResult> AffairesAroundClustered(IBoundedAffaireRequestParameters bounds, IAffaireFilter filter, CancellationToken ctk = default);

        Task<ApiCommandesResult> Commandes(int idAffaire, CancellationToken ctk = default);

        Task<ApiCommandeInfoResult> CommandesInfos(int idAffaire, CancellationToken ctk = default);

        /// <summary>
        /// Returns the same ApiCommandeInfoResult type as CommandesInfos, for the same idAffaire
        /// argument.
        /// </summary>
        Task<ApiCommandeInfoResult> CommandesWithRcDematInfos(int idAffaire, CancellationToken ctk = default);

        Task<IEnumerable<IAffaireFile>> FilesAffaire(int id, CancellationToken ctk = default);
    }
}
