/*
 * Lists three kinds whose display names start with the member name, for example SEI shows "SEI
 * Semi-équipé". None (0) shows "--".
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeBpNatureBranchementEnum
    {
        [EnumDisplayName("--")]
        None = 0,

        /// <summary>Fixe</summary>
        [EnumDisplayName("FI Fixe")]
        FI = 1,

        /// <summary>Semi-équipé</summary>
        [EnumDisplayName("SEI Semi-équipé")]
        SEI = 2,

        ///<summary>Non fixe</summary>
        [EnumDisplayName("NFI Non fixe")]
        NFI = 3,
    }
}
