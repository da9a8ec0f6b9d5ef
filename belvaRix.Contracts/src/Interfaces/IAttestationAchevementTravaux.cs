using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Attestation d'achèvement de travaux (AAT) of a step of an affaire. Status holds a
    /// TypeStatusAttestationAchevementTravauxEnum value.
    /// </summary>
    public interface IAttestationAchevementTravaux : ISynchronizable
    {
        int Id { get; set; }
        string Author { get; set; }
        DateTime Modified { get; set; }
        DateTime Created { get; set; }
        int FkIdAffaireEtape { get; set; }
        int FkIdAffaire { get; set; }
        int Status { get; set; }
        string ConsistanceTravaux { get; set; }
        string PlansConcernes { get; set; }
        string TravauxRestants { get; set; }
        string FkIdValideurVoulu { get; set; }
        bool? IsTravauxDone { get; set; }
        bool IsPrestaPresice1 { get; set; }
        bool IsPrestaPresice2 { get; set; }
        bool IsPrestaPresice3 { get; set; }
        bool IsPrestaInterdit { get; set; }
        DateTime? DateValidation { get; set; }
        string FkIdValideur { get; set; }
        string FkIdEntreprise { get; set; }
        string FkIdCreator { get; set; }
        string TrancheName { get; set; }
        bool HasAnyPgocFile { get; set; }

        /// <summary>
        /// Ids of the attachments to delete on the server at the next save.
        /// </summary>
        IReadOnlyList<int> PieceJointeToDelete { get; }
    }
}
