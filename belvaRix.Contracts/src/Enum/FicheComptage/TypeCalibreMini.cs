/*
 * Values equal the shown amperage except A05, which displays "0,5" but is stored as 1. Enum values
 * are integers and 0 is taken by None. Casting 1 therefore gives A05, not a one-amp calibre.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeCalibreMini
    {
        /// <summary>--</summary>
        [EnumDisplayName("--")]
        None = 0,

        /// <summary>0.5A</summary>
        [EnumDisplayName("0,5")]
        A05 = 1,

        /// <summary>5A</summary>
        [EnumDisplayName("5")]
        A5 = 5,

        /// <summary>10A</summary>
        [EnumDisplayName("10")]
        A10 = 10,

        /// <summary>15A</summary>
        [EnumDisplayName("15")]
        A15 = 15,

        /// <summary>30A</summary>
        [EnumDisplayName("30")]
        A30 = 30,

        /// <summary>60A</summary>
        [EnumDisplayName("60")]
        A60 = 60,

        /// <summary>90A</summary>
        [EnumDisplayName("90")]
        A90 = 90
    }
}
