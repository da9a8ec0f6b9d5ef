using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Contrat pour un risque.
    /// </summary>
    public interface IRisque
    {
        /// <summary>
        /// Identifiant du risque.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Libellé du risque.
        /// </summary>
        string Libelle { get; set; }

        /// <summary>
        /// Identifiant vers le Type sous-catégorie de risque.
        /// </summary>
        int IdTypeSousCategorieRisque { get; set; }

        /// <summary>
        /// Commentaires sur le risque.
        /// </summary>
        string Commentaire { get; set; }

        /// <summary>
        /// Aide sur le risque.
        /// </summary>
        string AideCourte { get; set; }

        /// <summary>
        /// Identifiant du risque parent.
        /// </summary>
        int? FkIdRisques { get; set; }

        /// <summary>
        /// Liste des pièces jointes.
        /// </summary>
        IReadOnlyList<IPieceJointe> PiecesJointes { get; }

        /// <summary>
        /// Collection des mesures de préventions.
        /// </summary>
        IList<IMesurePrevention> MesurePrevention { get; }
    }
}
