/*
 * Member values equal the calibre number, for example C60 is 60. The DescriptionConditional keys
 * vary by member: C60 has entries for "M" and "T", C90 only for "M", and None for "None" and "M".
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeCalibreCompteur
    {
        /// <summary>--</summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "None")]
        [DescriptionConditional("--", "M")]
        None = 0,

        /// <summary>60</summary>
        [EnumDisplayName("C60")]
        [DescriptionConditional("C60", "M")]
        [DescriptionConditional("C60", "T")]
        C60 = 60,

        /// <summary>90</summary>
        [EnumDisplayName("C90")]
        [DescriptionConditional("C90", "M")]
        C90 = 90,
    }
}
