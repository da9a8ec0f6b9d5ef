using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.EchangeInformation;

namespace belvaRix.Contracts.Api
{
    /// <summary>
    /// Contract for hold point exchanges. Creation and reply return an IDictionary of strings
    /// rather than a typed model. The attachment list for creation is optional.
    /// </summary>
    public interface IWebServiceEchangePointArret
    {
        /// <summary>
        /// Récupère les échanges d'une affaire
        /// </summary>
        Task<IEnumerable<IEchangePointArret>> EchangePointArretByAffaire(int idAffaire, CancellationToken ctk = default);

        /// <summary>
        /// Récupère les échanges pour les affaires concernées par le last seen
        /// voir IWebServiceAffairesLastSeenService
        /// </summary>
        Task<IEnumerable<IEchangePointArret>> EchangePointArretByLastSeenAffaire(bool includeBranchement, CancellationToken ctk = default);


        /// <summary>
        /// Compte les échanges pour les affaires concernées par le last seen
        /// voir IWebServiceAffairesLastSeenService
        /// </summary>
        Task<int> CountEchangePointArretByLastSeenAffaire(bool includeBranchement, CancellationToken ctk = default);

        /// <summary>
        /// Récupère toutes les étapes qui concernent l'affaire
        /// </summary>
        Task<IEnumerable<WorkflowGroupeConfiguration>> GetAffaireWorkflowConfiguration(int affaireId, CancellationToken ctk = default);

        /// <summary>
        /// Permet d'avoir la liste des destinataire pour la création d'un point d'arret
        /// </summary>
        Task<CreatePointArretParameters> GetCreatePointArretParameters(int affaireEtapeId, CancellationToken ctk = default);

        /// <summary>
        /// Permet de créer un pointF'arret et d'y joider des pjs
        /// </summary>
        /// <param name="piecesJointes">optionel</param>
        Task<IDictionary<string, string>> CreatePointArret(
            PointArretApi pointArretApi,
            List<IUploadPieceJointe> piecesJointes,
            CancellationToken ctk = default);

        /// <summary>
        /// Takes the same payload and attachment list as CreatePointArret.
        /// </summary>
        Task<IDictionary<string, string>> ReplyPointArret(PointArretApi pointArretApi,
            List<IUploadPieceJointe> piecesJointes,
            CancellationToken ctk = default);

        /// <summary>
        /// Pemet de récupérer les prestations liées à une affaire pour le choix dans les destinataires du point d'arret
        /// uniquement s'il y a de l'echange carto
        /// sinon la requête va renvoyer un resultat vide
        /// </summary>
        Task<IEnumerable<CreatePointArretPrestation>> GetAffairePrestations(int affaireId, CancellationToken ctk = default);
    }
}
