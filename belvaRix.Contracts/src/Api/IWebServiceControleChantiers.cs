/*
 * Declares the async calls for chantier controls: listing those of the current user, those to do
 * and those of an affaire, plus fetching, deleting and saving one. Both save methods take
 * attachments as an IDictionary mapping an int key to a read-only list of uploads; one stores a
 * brouillon, the other a full control. The list for an affaire leaves out pièces jointes, while
 * ControleChantiersOne includes them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    public interface IWebServiceControleChantiers
    {
        Task<IEnumerable<IControleChantierControle>> ControleChantiersMe(CancellationToken ctk = default);

        Task<IEnumerable<IControleChantierControle>> ControleChantiersTodo(CancellationToken ctk = default);

        /// <summary>
        /// Ne fournit pas les pièces jointes
        /// </summary>
        /// <param name="id">Id affaire</param>
        Task<IEnumerable<IControleChantierControle>> ControleChantiersAffaire(int id, CancellationToken ctk = default);

        /// <summary>
        /// The configuration is fetched by a bare int id.
        /// </summary>
        Task<IControleChantierConfigurationResult> ControleChantiersConfiguration(int id, CancellationToken ctk = default);

        /// <summary>
        /// Fourni les pièces jointes
        /// </summary>
        /// <param name="id">Id Controle</param>
        Task<IControleChantierControle> ControleChantiersOne(int id, CancellationToken ctk = default);

        /// <summary>
        /// Completes with no value, so the Task only signals success or failure.
        /// </summary>
        Task ControleChantiersDelete(int id, CancellationToken ctk = default);

        /// <summary>
        /// Enregistre un brouillon
        /// </summary>
        Task<IControleChantierControle> ControleChantiersSaveBrouillon(IControleChantierControle data, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, CancellationToken ctk = default);

        /// <summary>
        /// Enregistre un controle
        /// </summary>
        Task<IControleChantierControle> ControleChantiersSave(IControleChantierControle data, IDictionary<int, IReadOnlyList<IUploadPieceJointe>> pjs, CancellationToken ctk = default);

        /// <summary>
        /// Returns pairs of a Guid and a string for one affaire, as System.Tuple rather than a
        /// named type.
        /// </summary>
        Task<IEnumerable<Tuple<Guid, string>>> ControleValideurs(int affaireId, CancellationToken ctk = default);
    }
}
