/*
 * Milestones stored in a short, each with a display label. Values step by ten from J0, so
 * comparing values orders the stages as declared.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeJalonEnum : short
    {
        /// <summary>
        /// Undef (-1) has no display label and sorts below every real milestone, including J0 = 0.
        /// </summary>
        Undef = -1,

        [EnumDisplayName("J0")]
        J0 = 0,

        [EnumDisplayName("JL")]
        JL = 5,

        [EnumDisplayName("J1")]
        J1 = 10,

        [EnumDisplayName("J2")]
        J2 = 20,

        [EnumDisplayName("J3")]
        J3 = 30,

        [EnumDisplayName("J4")]
        J4 = 40,

        [EnumDisplayName("J5")]
        J5 = 50,

        [EnumDisplayName("J6")]
        J6 = 60,

        [EnumDisplayName("J7")]
        J7 = 70,

        /// <summary>
        /// J7Di (71) and J7Lr (72) sit between J7 (70) and J8 (80), so value comparisons keep them
        /// after J7 and before J8.
        /// </summary>
        [EnumDisplayName("J7-1")]
        J7Di = 71,

        [EnumDisplayName("J7-2")]
        J7Lr = 72,

        [EnumDisplayName("J8")]
        J8 = 80,

        [EnumDisplayName("J9")]
        J9 = 90,
    }
}
