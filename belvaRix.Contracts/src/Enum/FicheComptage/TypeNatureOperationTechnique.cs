/*
 * Technical operation natures, each with a long display label and a short code label keyed by
 * nameof the TypeFicheComptage constant.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeNatureOperationTechnique
    {
        [EnumDisplayName("--")]
        [DescriptionConditional("--", nameof(TypeNatureOperationTechniqueExt.TypeFicheComptage))]
        None = 0,

        [EnumDisplayName("Branchement neuf (K1)")]
        [DescriptionConditional("K1", nameof(TypeNatureOperationTechniqueExt.TypeFicheComptage))]
        K1 = 1,

        [EnumDisplayName("Branchement provisoire (K9)")]
        [DescriptionConditional("K9", nameof(TypeNatureOperationTechniqueExt.TypeFicheComptage))]
        K9 = 2,
        
        /// <summary>
        /// Values skip 3, so K7 is 4.
        /// </summary>
        [EnumDisplayName("Compteur et branchement déposé (K7)")]
        [DescriptionConditional("K7", nameof(TypeNatureOperationTechniqueExt.TypeFicheComptage))]
        K7 = 4
    }

    /// <summary>
    /// The attributes above pass nameof(TypeFicheComptage), so their key is the constant's name;
    /// renaming the constant changes that key for all four members.
    /// </summary>
    public static class TypeNatureOperationTechniqueExt
    {
        public const string TypeFicheComptage = "FicheComptage";
    }
}
