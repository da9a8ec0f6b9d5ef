using System;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    /// <summary>
    /// Breaker manufacturer reference record, listed by name and code.
    /// </summary>
    public interface IConstructeurDisjoncteur
    {
        /// <summary>
        /// Identifiant du constructeur disjoncteur
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Nom du constructeur
        /// </summary>
        string Nom { get; set; }

        /// <summary>
        /// Code Ginko
        /// </summary>
        string CodeGinko { get; set; }

        /// <summary>
        /// Date de modification de l'enregistrement
        /// </summary>
        DateTime Modified { get; set; }

        /// <summary>
        /// Flag pour suppression logique
        /// </summary>
        bool Removed { get; set; }
    }
}
