using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Api
{
    /// <summary>
    /// Contract for contact messages. Creation and reply both take their attachments as a read-only
    /// list.
    /// </summary>
    public interface IWebServiceContacts
    {
        /// <summary>
        /// Contacts of the signed-in user, with no id parameter.
        /// </summary>
        Task<IEnumerable<IContact>> ContactMe(CancellationToken ctk = default);

        /// <summary>
        /// Enregistre un nouveau contact (Sauf si les params sont mauvais)
        /// 
        /// Le contact n'est pas encore envoyé
        /// </summary>
        /// <param name="contact">Data</param>
        /// <param name="piecesJointes">Pièces jointes</param>
        /// <param name="ctk">Annulation via le jeton</param>
        /// <returns>null en cas d'erreur !!!</returns>
        Task<IContact> ContactDepose(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default);

        /// <summary>
        /// Répond à un contact
        /// 
        /// A condition que ContactV2.ReplyToId soit fourni
        /// </summary>
        /// <param name="contact">Contact (et pas une réponse)</param>
        /// <param name="piecesJointes">Pièce jointes</param>
        /// <param name="ctk">Annulation via le jeton</param>
        Task<IContact> ContactReply(IContact contact, IReadOnlyList<IUploadPieceJointe> piecesJointes, CancellationToken ctk = default);

        Task<IEnumerable<IContact>> ContactAffaire(int id, CancellationToken ctk = default);

        /// <summary>
        /// typeLiaison is a plain int here, not an enum type.
        /// </summary>
        Task<IEnumerable<IMailResolverResult>> ContactConfiguration(int id, int typeLiaison, CancellationToken ctk = default);

        Task<IEnumerable<IPrestationMailResolverResult>> ContactConfigurationAllAffaire(int id, CancellationToken ctk = default);

        Task<IEnumerable<IAffaireWorkflowConfiguration>> GetAffaireWorkflowConfigurationContact(int affaireId, CancellationToken ctk = default);
        /// <summary>
        /// Needs the project, project step and workflow step ids together.
        /// </summary>
        Task<IEnumerable<IAffaireWorkflowConfigurationMail>> GetAffaireWorkflowConfigurationMailContact(int affaireId,
                                                                                                         int affaireEtapeId,
                                                                                                         int workflowEtapeId,
                                                                                                         CancellationToken ctk = default);


    }
}
