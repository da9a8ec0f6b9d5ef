/*
 * Breaker protection kinds with their display labels; None = 0, shown as "--", means none chosen.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeNatureProtectionDisjoncteur
    {
        [EnumDisplayName("--")]
        None = 0,
        [EnumDisplayName("Sélectif (NS)")]
        NS = 1,
        [EnumDisplayName("Non différentiel (ND)")]
        ND = 2,
        [EnumDisplayName("Différentiel (D)")]
        D = 3
    }
}
