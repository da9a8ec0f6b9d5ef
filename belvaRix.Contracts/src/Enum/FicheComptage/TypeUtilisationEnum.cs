/*
 * Usage kinds with display labels, followed by aliases that reuse the three values and repeat
 * their labels, since the name .NET picks for a shared value is unspecified.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeUtilisationEnum
    {
        [EnumDisplayName("Non défini")]
        NonDefinie = 0,

        [EnumDisplayName("Consommation")]
        Consommation = 1,
        
        [EnumDisplayName("Production")]
        Production = 2,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("Non défini")]
        None = NonDefinie,
        /// <summary>
        /// None and Unknown both equal NonDefinie (0) and display "Non défini".
        /// </summary>
        [EnumDisplayName("Non défini")]
        Unknown = NonDefinie,
        [EnumDisplayName("Consommation")]
        CONSOMMATION = Consommation,
        [EnumDisplayName("Production")]
        PRODUCTION_AUTOCONSOMMATION = Production,
    }
}
