/*
 * Lists the kinds of accessible cut-off point a counting sheet can record, each paired with the
 * label shown for it; None = 0 is the unset value and is shown as "--".
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeCoupureAccessible
    {
        [EnumDisplayName("--")]
        None = 0,
        [EnumDisplayName("Compteur")]
        Compteur = 1,
        [EnumDisplayName("CCPI")]
        Ccpi = 2,
        [EnumDisplayName("Coupure haute")]
        CoupureHaute = 3,
        [EnumDisplayName("CFPI")]
        Cfpi = 4,
        [EnumDisplayName("Coupure à la grille")]
        CoupureGrille = 5,
        [EnumDisplayName("Travaux nécessaires")]
        TravauxNecessaires = 6,
        [EnumDisplayName("CCI spécifique")]
        CciSpecifique = 7,
    }
}
