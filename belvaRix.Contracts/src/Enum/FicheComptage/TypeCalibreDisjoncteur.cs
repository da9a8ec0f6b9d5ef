/*
 * Lists calibre ranges numbered 1 to 8 in declaration order, with Inconnu at 0. Each
 * DescriptionConditional entry adds a third number that depends on the key. Under "M" these
 * numbers cover 1 to 8 once each, and under "T" they cover 1 to 4.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeCalibreDisjoncteur
    {
        /// <summary>--</summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "None", 0)]
        [DescriptionConditional("--", "M", 0)]
        [DescriptionConditional("--", "T", 0)]
        Inconnu = 0,

        /// <summary>
        /// The third argument is not the member value. C5A15 is 1 but gets 5 under "M" and 3 under
        /// "T".
        /// </summary>
        [EnumDisplayName("5-15")]
        [DescriptionConditional("5-15", "M", 5)]
        [DescriptionConditional("5-15", "T", 3)]
        C5A15 = 1,

        [EnumDisplayName("10-30")]
        [DescriptionConditional("10-30", "M", 3)]
        [DescriptionConditional("10-30", "T", 2)]
        C10A30 = 2,

        /// <summary>
        /// C15A45 has only an "M" entry, so it has no text under "T". C60A90 and C90A90 are the
        /// same.
        /// </summary>
        [EnumDisplayName("15-45")]
        [DescriptionConditional("15-45", "M", 2)]
        C15A45 = 3,

        [EnumDisplayName("30-60")]
        [DescriptionConditional("30-60", "M", 1)]
        [DescriptionConditional("30-60", "T", 1)]
        C30A60 = 4,

        [EnumDisplayName("60-90")]
        [DescriptionConditional("60-90", "M", 4)]
        C60A90 = 5,

        /// <summary>
        /// The display text "0,5-10" uses a decimal comma.
        /// </summary>
        [EnumDisplayName("0,5-10")]
        [DescriptionConditional("0,5-10", "M", 6)]
        C05A10 = 6,

        [EnumDisplayName("60-60")]
        [DescriptionConditional("60-60", "M", 7)]
        [DescriptionConditional("60-60", "T", 4)]
        C60A60 = 7,


        [EnumDisplayName("90-90")]
        [DescriptionConditional("90-90", "M", 8)]
        C90A90 = 8,

    }
}
