using belvaRix.Contracts.Enum.AffaireCommande;
using System;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Classe représentant les informations d'un relevé contradictoire.
    /// </summary>
    public interface IRelevesContradictoiresBasicInfo
    {
        /// <summary>
        /// Numéro du relevé contradictoire.
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Numéro RC du relevé contradictoire.
        /// </summary>
        string NumeroRc { get; set; }

        /// <summary>
        /// Date de création.
        /// </summary>
        DateTime Created { get; set; }

        /// <summary>
        /// Date de validation.
        /// </summary>
        DateTime? Validated { get; set; }

        /// <summary>
        /// Statut du relevé contradictoire.
        /// </summary>
        TypeStatutAffaireCommandeRCEnum Status { get; set; }

        /// <summary>
        /// Statut FSS du relevé contradictoire, seulement si enregistré.
        /// </summary>
        TypeStatutAffaireCommandeFSSEnum StatusFss { get; set; }
    }
}
