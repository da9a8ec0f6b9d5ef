/*
 * Meter generations with their display labels; None = 0, shown as "--", means none chosen.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeGenerationCompteur
    {
        [EnumDisplayName("--")]
        None = 0,
        [EnumDisplayName("G1")]
        G1 = 1,
        [EnumDisplayName("G3")]
        G3 = 2
    }
}
