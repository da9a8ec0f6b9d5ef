/*
 * Declares async marquage piquetage calls: listing by affaire or for the current user, fetching
 * one with its files, saving with pièces jointes, and deleting.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceMarquagePiquetage
    {
        Task<IEnumerable<IMarquagePiquetage>> ByAffaire(int idAffaire, CancellationToken ctk = default);

        Task<IMarquagePiquetage> Save(
            IMarquagePiquetage mp, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default);

        Task<IMarquagePiquetage> GetMarquagePiquetage(int id, CancellationToken ctk = default);

        Task<IEnumerable<IMarquagePiquetageFile>> Files(int id, CancellationToken ctk = default);

        Task<IEnumerable<IMarquagePiquetageFile>> MarquagePiquetageAffaireFiles(int affaireId, CancellationToken ctk = default);
        Task<IEnumerable<IMarquagePiquetage>> Me(CancellationToken ctk = default);

        /// <summary>
        /// Reports the outcome of the delete as a bool, whereas ControleChantiersDelete returns a
        /// bare Task.
        /// </summary>
        Task<bool> MarquagePiquetageDelete(int id, CancellationToken ctk = default);
    }
}
