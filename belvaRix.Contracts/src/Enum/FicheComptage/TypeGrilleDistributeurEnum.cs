/*
 * Distributor grid types, each with a display label and labels keyed by the names of
 * TypeIntervention members. Base, Double and QuatrePostes are labelled under all three
 * intervention keys. The aliases at the end reuse existing values and repeat their attributes.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeGrilleDistributeurEnum
    {
        /// <summary>
        /// None's only keyed label is under "ModificationDeBranchement", so "--" appears in that
        /// list but not in the lists for BranchementNeuf or BranchementProvisoire.
        /// </summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "ModificationDeBranchement")]
        None = 0,

        [EnumDisplayName("BASE")]
        [DescriptionConditional("BASE", "BranchementNeuf")]
        [DescriptionConditional("BASE", "BranchementProvisoire")]
        [DescriptionConditional("BASE", "ModificationDeBranchement")]
        Base = 1,

        [EnumDisplayName("DOUBLE")]
        [DescriptionConditional("DOUBLE", "BranchementNeuf")]
        [DescriptionConditional("DOUBLE", "BranchementProvisoire")]
        [DescriptionConditional("DOUBLE", "ModificationDeBranchement")]
        Double = 2,

        [EnumDisplayName("4 postes")]
        [DescriptionConditional("4 postes", "BranchementNeuf")]
        [DescriptionConditional("4 postes", "BranchementProvisoire")]
        [DescriptionConditional("4 postes", "ModificationDeBranchement")]
        QuatrePostes = 3,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "ModificationDeBranchement")]
        Aucune = None,
        /// <summary>
        /// Every alias is a separate field with its own attributes. The name .NET returns for a
        /// value shared by several names is unspecified, so a lookup by name can land on any alias.
        /// Keep the attributes identical to the member each alias equals.
        /// </summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "ModificationDeBranchement")]
        Empty = None,
        [EnumDisplayName("BASE")]
        [DescriptionConditional("BASE", "BranchementNeuf")]
        [DescriptionConditional("BASE", "BranchementProvisoire")]
        [DescriptionConditional("BASE", "ModificationDeBranchement")]
        BaseHp = Base,
    }
}
