using System;

namespace belvaRix.Contracts.Enum.Filter
{
    /// <summary>
    /// Represente les état d'avancement du chantier
    /// </summary>
    [Obsolete("EPL-5598 DataMember à supprimer à partir du 6 mars 2020")]
    [Flags]
    public enum WorkProgress
    {
        /// <summary>
        /// Flags: combine states, e.g. NotStarted | Finished = 5; None selects no state.
        /// </summary>
        None = 0,
        /// <summary>
        /// Chantier Non commencé
        /// </summary>
        NotStarted = 01,

        /// <summary>
        /// Chantier en cours
        /// </summary>
        InProgress = 02,

        /// <summary>
        /// Chantier terminé
        /// </summary>
        Finished = 04,

    }
}
