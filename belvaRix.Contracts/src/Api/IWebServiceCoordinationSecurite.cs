/*
 * Declares the async coordination sécurité calls for ICP and FAR records: fetching and saving
 * each, deleting an ICP pièce jointe, and listing documents for an affaire. It also lists which
 * ICP and FAR entries are available for an affaire, and which risk categories and subcategories
 * exist.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceCoordinationSecurite
    {
        Task<IInspectionCommunePrealable> One(int id, CancellationToken ctk = default);

        /// <summary>
        /// Takes two separate attachment dictionaries, pjs and pjsRisques, each mapping an int key
        /// to a read-only list of uploads.
        /// </summary>
        Task<IInspectionCommunePrealable> SaveICP(IInspectionCommunePrealable icp, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjsRisques, CancellationToken ctk = default);

        Task<IFicheAnalyseRisques> OneFAR(int id, CancellationToken ctk = default);

        Task<IFicheAnalyseRisques> SaveFAR(IFicheAnalyseRisques far,
            IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, CancellationToken ctk = default);

        Task<IEnumerable<ICoordinationSecuriteFile>> DocumentsCoordination(int idAffaire, CancellationToken ctk = default);

        Task ICPDeletePieceJointe(int id, CancellationToken ctk = default);
        /// <summary>
        /// GetICPAvailables and GetFARAvailables both return an int-to-string dictionary for one
        /// affaire.
        /// </summary>
        Task<Dictionary<int, string>> GetICPAvailables(int idAffaire, CancellationToken ctk = default);
        Task<Dictionary<int, string>> GetFARAvailables(int idAffaire, CancellationToken ctk = default);
        /// <summary>
        /// Risk categories and subcategories are looked up by idplaque, not by affaire id.
        /// </summary>
        Task<IEnumerable<ITypeSousCategorieRisque>> GetSousCategoriesAvailables(int idplaque, CancellationToken ctk = default);
        Task<IEnumerable<ITypeCategorieRisque>> GetCategoriesAvailables(int idplaque, CancellationToken ctk = default);
    }
}
