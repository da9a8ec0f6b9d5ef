/*
 * Three calibres whose values equal their amperage (Cal30A is 30), with display names that add an
 * "A" suffix. None (0) shows "--".
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeCalibreOrganeCoupure
    {
        /// <summary>--</summary>
        [EnumDisplayName("--")]
        None = 0,

        /// <summary>30A</summary>
        [EnumDisplayName("30A")]
        Cal30A = 30,

        /// <summary>60A</summary>
        [EnumDisplayName("60A")]
        Cal60A = 60,

        /// <summary>90A</summary>
        [EnumDisplayName("90A")]
        Cal90A = 90
    }
}
