/*
 * Counting sheet statuses, each with a display label, followed by aliases that reuse the four
 * values. An alias repeats the label of the value it equals, because the name .NET picks for a
 * shared value is unspecified and a lookup by name may land on any alias.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeStatutFicheComptage
    {
        [EnumDisplayName("Brouillon")]
        EnCreation = 0,
        [EnumDisplayName("Complétée")]
        Enregistre = 1,
        [EnumDisplayName("Soumise")]
        Valide = 2,
        [EnumDisplayName("Transmise")]
        Transmise = 3,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("Brouillon")]
        Brouillon = EnCreation,
        /// <summary>
        /// Created and Complete both equal EnCreation (0), so they display "Brouillon".
        /// </summary>
        [EnumDisplayName("Brouillon")]
        Created = EnCreation,
        [EnumDisplayName("Brouillon")]
        Complete = EnCreation,
        [EnumDisplayName("Complétée")]
        EnCours = Enregistre,
        [EnumDisplayName("Complétée")]
        InProgress = Enregistre,
        [EnumDisplayName("Soumise")]
        Soumise = Valide,
        [EnumDisplayName("Soumise")]
        Envoye = Valide,
        /// <summary>
        /// EnErreur and ARectifier equal Transmise (3), so they display "Transmise".
        /// </summary>
        [EnumDisplayName("Transmise")]
        EnErreur = Transmise,
        [EnumDisplayName("Transmise")]
        ARectifier = Transmise,
    }
}
