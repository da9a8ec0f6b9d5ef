/*
 * Fuse sizes a counting sheet can record, each with its display label; None = 0, shown as "--",
 * means no size chosen.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeFusible
    {
        [EnumDisplayName("--")]
        None = 0,
        [EnumDisplayName("22x58")]
        T22X58 = 1,
        [EnumDisplayName("T00")]
        T00 = 2,
        [EnumDisplayName("14x51")]
        T14X51 = 3,
    }
}
