using System;

namespace belvaRix.Contracts.Enum.Filter
{
    /// <summary>
    /// Represente une affaire (réseau ou/et branchement)
    /// </summary>
    [Flags]
    public enum AffaireFilterType
    {
        /// <summary>
        /// Flags: Reseau | Branchement = 3 selects both kinds of job.
        /// </summary>
        None = 0,
        Reseau = 1,
        Branchement = 2,

        // Names the callers use for the same values, with the same attributes.
        AucunChoix = None,
        Reseaux = Reseau,
        Branchements = Branchement,
        Instructions = Reseau | Branchement,
    }
}
