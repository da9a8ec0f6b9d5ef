using System;

namespace belvaRix.Contracts.Enum.Filter
{
    /// <summary>
    /// Flags: Urgentes | EnRetard = 3 selects urgent or late jobs.
    /// </summary>
    [Flags]
    public enum WorkUrgencyBranchement
    {
        None = 0,
        /// <summary>
        /// Urgente
        /// </summary>
        Urgentes = 1,

        /// <summary>
        /// En retard
        /// </summary>
        EnRetard = 2,

        // Names the callers use for the same values, with the same attributes.
        Urgent = Urgentes,
        Late = EnRetard,
        Tous = Urgentes | EnRetard,
    }
}
