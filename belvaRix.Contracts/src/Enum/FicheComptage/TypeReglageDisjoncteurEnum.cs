/*
 * Breaker settings, each with a display label and keyed labels whose order argument places it
 * within each key's list. Numeric values do not follow the setting size: I15 = 1, I30 = 2 and I05
 * = 13. Sorting by value therefore does not order settings, and the per-key order does. Keyed
 * labels write the decimal with a point ("0.5"), while the display label uses a comma ("I0,5").
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeReglageDisjoncteurEnum
    {
        /// <summary>
        /// None is declared at order 0 under every key used below, so "--" heads each key's list.
        /// </summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "", order: 0)]
        [DescriptionConditional("--", "C05A10M", order: 0)]
        [DescriptionConditional("--", "C5A15M", order: 0)]
        [DescriptionConditional("--", "C10A30M", order: 0)]
        [DescriptionConditional("--", "C15A45M", order: 0)]
        [DescriptionConditional("--", "C30A60M", order: 0)]
        [DescriptionConditional("--", "C60A90M", order: 0)]
        [DescriptionConditional("--", "C5A15T", order: 0)]
        [DescriptionConditional("--", "C10A30T", order: 0)]
        [DescriptionConditional("--", "C30A60T", order: 0)]
        [DescriptionConditional("--", "C60A60M", order: 0)]
        [DescriptionConditional("--", "C60A60T", order: 0)]
        [DescriptionConditional("--", "C90A90M", order: 0)]
        None = 0,

        /// <summary>
        /// Under "C05A10M" the orders run 1 to 8 without gaps: I05, I1, I2, I3, I4, I5, I6, I10.
        /// </summary>
        [EnumDisplayName("I0,5")]
        [DescriptionConditional("0.5", "C05A10M", order: 1)]
        I05 = 13,

        [EnumDisplayName("I1")]
        [DescriptionConditional("1", "C05A10M", order: 2)]
        I1 = 14,

        [EnumDisplayName("I2")]
        [DescriptionConditional("2", "C05A10M", order: 3)]
        I2 = 15,

        [EnumDisplayName("I3")]
        [DescriptionConditional("3", "C05A10M", order: 4)]
        I3 = 16,

        [EnumDisplayName("I4")]
        [DescriptionConditional("4", "C05A10M", order: 5)]
        I4 = 17,

        /// <summary>
        /// I5 has value 12 but order 6 under "C05A10M" and order 1 under "C5A15M" and "C5A15T",
        /// where it is the first setting after "--".
        /// </summary>
        [EnumDisplayName("I5")]
        [DescriptionConditional("5", "C05A10M", order: 6)]
        [DescriptionConditional("5", "C5A15M", order: 1)]
        [DescriptionConditional("5", "C5A15T", order: 1)]
        I5 = 12,

        [EnumDisplayName("I6")]
        [DescriptionConditional("6", "C05A10M", order: 7)]
        I6 = 18,

        /// <summary>
        /// Several settings keep the same order under every key: I10 is always 2, I15 3, I20 4, I25
        /// 5 and I30 6 where they appear. Lists for other keys therefore skip numbers; "C15A45M"
        /// lists None 0, I15 3, I30 6 and I45 8.
        /// </summary>
        [EnumDisplayName("I10")]
        [DescriptionConditional("10", "C05A10M", order: 8)]
        [DescriptionConditional("10", "C5A15M", order: 2)]
        [DescriptionConditional("10", "C10A30M", order: 2)]
        [DescriptionConditional("10", "C5A15T", order: 2)]
        [DescriptionConditional("10", "C10A30T", order: 2)]
        I10 = 7,

        [EnumDisplayName("I15")]
        [DescriptionConditional("15", "C5A15M", order: 3)]
        [DescriptionConditional("15", "C10A30M", order: 3)]
        [DescriptionConditional("15", "C15A45M", order: 3)]
        [DescriptionConditional("15", "C5A15T", order: 3)]
        [DescriptionConditional("15", "C10A30T", order: 3)]
        I15 = 1,

        [EnumDisplayName("I20")]
        [DescriptionConditional("20", "C10A30M", order: 4)]
        [DescriptionConditional("20", "C10A30T", order: 4)]
        I20 = 10,

        [EnumDisplayName("I25")]
        [DescriptionConditional("25", "C10A30M", order: 5)]
        [DescriptionConditional("25", "C10A30T", order: 5)]
        I25 = 11,

        [EnumDisplayName("I30")]
        [DescriptionConditional("30", "C10A30M", order: 6)]
        [DescriptionConditional("30", "C15A45M", order: 6)]
        [DescriptionConditional("30", "C30A60M", order: 6)]
        [DescriptionConditional("30", "C10A30T", order: 6)]
        [DescriptionConditional("30", "C30A60T", order: 6)]
        I30 = 2,

        /// <summary>
        /// I40 is labelled only under "C30A60T", whose list is None 0, I30 6, I40 7, I50 9, I60 10.
        /// </summary>
        [EnumDisplayName("I40")]
        [DescriptionConditional("40", "C30A60T", order: 7)]
        I40 = 8,

        [EnumDisplayName("I45")]
        [DescriptionConditional("45", "C15A45M", order: 8)]
        [DescriptionConditional("45", "C30A60M", order: 8)]
        I45 = 3,

        [EnumDisplayName("I50")]
        [DescriptionConditional("50", "C30A60T", order: 9)]
        I50 = 9,

        /// <summary>
        /// I60 has order 10 under most keys but order 1 under "C60A60M" and "C60A60T", where it is
        /// the only setting after "--".
        /// </summary>
        [EnumDisplayName("I60")]
        [DescriptionConditional("60", "C30A60M", order: 10)]
        [DescriptionConditional("60", "C60A90M", order: 10)]
        [DescriptionConditional("60", "C60A60M", order: 1)]
        [DescriptionConditional("60", "C30A60T", order: 10)]
        [DescriptionConditional("60", "C60A60T", order: 1)]
        I60 = 4,

        [EnumDisplayName("I75")]
        [DescriptionConditional("75", "C60A90M", order: 11)]
        I75 = 5,

        /// <summary>
        /// I90 likewise has order 12 under "C60A90M", after I60 (10) and I75 (11), but order 1
        /// under "C90A90M", where it stands alone.
        /// </summary>
        [EnumDisplayName("I90")]
        [DescriptionConditional("90", "C60A90M", order: 12)]
        [DescriptionConditional("90", "C90A90M", order: 1)]
        I90 = 6
    }
}
