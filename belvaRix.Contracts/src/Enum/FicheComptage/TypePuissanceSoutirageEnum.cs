/*
 * Supply phase types with display labels; None = 0, shown as "--", means none chosen.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypePuissanceSoutirageEnum
    {
        [EnumDisplayName("--")]
        None = 0,

        [EnumDisplayName("Monophasé")]
        M = 1,

        [EnumDisplayName("Triphasé")]
        T = 2
    }
}
