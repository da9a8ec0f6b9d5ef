using System;

namespace belvaRix.Contracts.Enum.Filter
{
    /// <summary>
    /// Same bits as WorkProgress, so values map across one to one.
    /// </summary>
    [Flags]
    public enum WorkProgressReseau
    {
        None = 0,
        /// <summary>
        /// Chantier Non commencé
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// Chantier en cours
        /// </summary>
        InProgress = 2,

        /// <summary>
        /// Chantier terminé
        /// </summary>
        Finished = 4,

        // Names the callers use for the same values, with the same attributes.
        EnCoursCommandeOuChantier = NotStarted | InProgress,
    }
}
