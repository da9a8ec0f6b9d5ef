/*
 * Describes one exchange record tied to an affaire and an etape. It pairs a question (Objet,
 * Probleme, SolutionProposee and their attachments) with a Reponse, its author and its own
 * attachments. Through ISynchronizable it also carries a SyncStatus and a LastSync time. Both
 * attachment lists are get-only, so callers cannot replace them through this contract.
 */
using belvaRix.Contracts.Enum.Echanges;
using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces.Echanges
{
    public interface IEchangePointArret : ISynchronizable
    {
        int Id { get; set; }

        int IdAffaire { get; set; }

        string TitreAffaire { get; set; }

        string EtapeLibelle { get; set; }

        int IdEtape { get; set; }

        /// <summary>
        /// Nullable, so an exchange can exist without any entreprise attached.
        /// </summary>
        Guid? IdEntreprise { get; set; }

        string NumeroIEP { get; set; }

        DateTime Created { get; set; }

        /// <summary>
        /// Nullable: stays null until a closing date is recorded.
        /// </summary>
        DateTime? Closed { get; set; }

        string Author { get; set; }

        string Objet { get; set; }

        string Probleme { get; set; }

        string SolutionProposee { get; set; }

        string Reponse { get; set; }

        string AuthorReponse { get; set; }

        string DestinatairesA { get; set; }

        string DestinatairesCc { get; set; }

        string PrestationLibelle { get; set; }

        short? TypePrestation { get; set; }

        PointArretAutorisationLevelEnum Autorisation { get; set; }

        IReadOnlyList<IPieceJointe> PiecesJointesQuestion { get; }

        IReadOnlyList<IPieceJointe> PiecesJointesReponse { get; }
    }
}
