/*
 * Combines the fiche header from IFicheComptagePartial and the sync state from ISynchronizable
 * with get-only access to its child records.
 */
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces.FicheComptage.Model
{
    public interface IFicheComptage : IFicheComptagePartial, ISynchronizable
    {
        #region Enfants

        IInformationsGenerales InformationsGenerales { get; }

        /// <summary>
        /// A single list for every geste. Each row's TypeGeste tells pose from dépose.
        /// </summary>
        IReadOnlyList<IDisjoncteur> Disjoncteurs { get; }

        IReadOnlyList<ICompteur> Compteurs { get; }

        IOrganeCoupure OrganeCoupure { get; }

        IReadOnlyList<IConsuel> Consuels { get; }
        #endregion
    }
}
