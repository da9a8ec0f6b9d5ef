using belvaRix.Contracts.Enum.FicheComptage;
using System;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    /// <summary>
    /// Définition de la fiche de comptage.
    /// </summary>
    public interface IFicheComptagePartial
    {
        /// <summary>
        /// Header fields of a metering sheet, usable without loading its child records.
        /// </summary>
        int FkIdAffaire { get; set; }

        int Id { get; set; }

        Guid FkIdEntreprise { get; set; }

        TypeUtilisationEnum TypeUtilisation { get; set; }

        TypeBpNatureBranchementEnum BpNatureBranchement { get; set; }

        /// <summary>
        /// Etat de déclaration de la fiche de comptage.
        /// </summary>
        int TypeStatutEnum { get; set; }

        /// <summary>
        /// Date de derniere modification.
        /// </summary>
        DateTime Modified { get; set; }

        /// <summary>
        /// Date de creation.
        /// </summary>
        DateTime Created { get; set; }

        /// <summary>
        /// Nom complet de la personne qui créé la fiche de comptage.
        /// </summary>
        string Author { get; set; }

        /// <summary>
        /// Date de mise à disposition
        /// </summary>
        DateTime? J7Di { get; set; }

        /// <summary>
        /// Date de travaux réalisés
        /// </summary>
        DateTime? J7Lr { get; set; }
    }
}
