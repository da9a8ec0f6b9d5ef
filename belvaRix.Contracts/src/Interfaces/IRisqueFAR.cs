using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Interface propre à Recherche code risque dans FAR
    /// </summary>
    public interface IRisqueFAR : IRisque
    {
        /// <summary>
        /// Identifiant vers la fiche d'analyse de risques.
        /// </summary>
        int FkIdFicheAnalyseRisques { get; set; }

        /// <summary>
        /// Récupère les mesures de préventions.
        /// </summary>
        /// <returns></returns>
        IList<IMesurePreventionFAR> GetMesurePrevention();
    }
}
