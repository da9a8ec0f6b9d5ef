using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Interface propre à Recherche code risque dans ICP
    /// </summary>
    public interface IRisqueICP : IRisque
    {
        /// <summary>
        /// Identifiant vers l'ICP.
        /// </summary>
        int FkIdInspectionCommunePrealable { get; set; }

        /// <summary>
        /// Récupère les mesures de préventions.
        /// </summary>
        /// <returns></returns>
        IList<IMesurePreventionICP> GetMesurePrevention();
    }
}
