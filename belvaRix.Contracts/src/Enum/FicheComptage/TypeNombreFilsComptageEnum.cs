/*
 * Counting wire counts with display labels; Undef = 0, shown as "--", is unset.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeNombreFilsComptageEnum
    {
        [EnumDisplayName("--")]
        Undef = 0,

        [EnumDisplayName("4 fils")]
        POC4F = 1,

        [EnumDisplayName("2 fils")]
        POC2F = 2,
    }
}
