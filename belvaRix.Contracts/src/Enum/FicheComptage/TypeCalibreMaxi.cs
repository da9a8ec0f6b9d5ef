/*
 * Each value equals the amperage it shows, for example A45 is 45 and displays "45", while None (0)
 * displays "--". The values are not consecutive, so casting an int that falls between them gives
 * no named member.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeCalibreMaxi
    {
        /// <summary>--</summary>
        [EnumDisplayName("--")]
        None = 0,

        /// <summary>10A</summary>
        [EnumDisplayName("10")]
        A10 = 10,

        /// <summary>15A</summary>
        [EnumDisplayName("15")]
        A15 = 15,
        /// <summary>30A</summary>
        [EnumDisplayName("30")]
        A30 = 30,

        /// <summary>45A</summary>
        [EnumDisplayName("45")]
        A45 = 45,

        /// <summary>60A</summary>
        [EnumDisplayName("60")]
        A60 = 60,

        /// <summary>90A</summary>
        [EnumDisplayName("90")]
        A90 = 90
    }
}
