/*
 * Tariff options, each labelled under keys that are TypeOperation member names, including "None".
 * Which options a key lists depends on which attributes a member carries. The aliases at the end
 * repeat None's attributes.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeOptionTarifaireEnum
    {
        /// <summary>
        /// None is labelled under all seven operation keys, so "--" is offered for every operation.
        /// </summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "None")]
        [DescriptionConditional("--", "BranchementAvecMade")]
        [DescriptionConditional("--", "BranchementHorsMade")]
        [DescriptionConditional("--", "PoseBp")]
        [DescriptionConditional("--", "DeposeBp")]
        [DescriptionConditional("--", "ChangementCompteurSurExistant")]
        [DescriptionConditional("--", "DeposeDefinitive")]
        None = 0,

        /// <summary>
        /// SimpleTarif and DoubleTarif are labelled under the six operation keys but not "None", so
        /// for an unset operation only "--" is listed.
        /// </summary>
        [EnumDisplayName("Simple Tarif")]
        [DescriptionConditional("Simple Tarif", "BranchementAvecMade")]
        [DescriptionConditional("Simple Tarif", "BranchementHorsMade")]
        [DescriptionConditional("Simple Tarif", "PoseBp")]
        [DescriptionConditional("Simple Tarif", "DeposeBp")]
        [DescriptionConditional("Simple Tarif", "ChangementCompteurSurExistant")]
        [DescriptionConditional("Simple Tarif", "DeposeDefinitive")]
        SimpleTarif = 1,

        [EnumDisplayName("Double Tarif")]
        [DescriptionConditional("Double Tarif", "BranchementAvecMade")]
        [DescriptionConditional("Double Tarif", "BranchementHorsMade")]
        [DescriptionConditional("Double Tarif", "PoseBp")]
        [DescriptionConditional("Double Tarif", "DeposeBp")]
        [DescriptionConditional("Double Tarif", "ChangementCompteurSurExistant")]
        [DescriptionConditional("Double Tarif", "DeposeDefinitive")]
        DoubleTarif = 2,

        /// <summary>
        /// Tempo has no "PoseBp" label, so for PoseBp the list is "--", "Simple Tarif" and "Double
        /// Tarif" only.
        /// </summary>
        [EnumDisplayName("Tempo")]
        [DescriptionConditional("Tempo", "BranchementAvecMade")]
        [DescriptionConditional("Tempo", "BranchementHorsMade")]
        [DescriptionConditional("Tempo", "DeposeBp")]
        [DescriptionConditional("Tempo", "ChangementCompteurSurExistant")]
        [DescriptionConditional("Tempo", "DeposeDefinitive")]
        Tempo = 3,

        /// <summary>
        /// EJP, like Tempo, has every operation key except "None" and "PoseBp".
        /// </summary>
        [EnumDisplayName("EJP")]
        [DescriptionConditional("EJP", "BranchementAvecMade")]
        [DescriptionConditional("EJP", "BranchementHorsMade")]
        [DescriptionConditional("EJP", "DeposeBp")]
        [DescriptionConditional("EJP", "ChangementCompteurSurExistant")]
        [DescriptionConditional("EJP", "DeposeDefinitive")]
        EJP = 4,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "None")]
        [DescriptionConditional("--", "BranchementAvecMade")]
        [DescriptionConditional("--", "BranchementHorsMade")]
        [DescriptionConditional("--", "PoseBp")]
        [DescriptionConditional("--", "DeposeBp")]
        [DescriptionConditional("--", "ChangementCompteurSurExistant")]
        [DescriptionConditional("--", "DeposeDefinitive")]
        Aucune = None,
        /// <summary>
        /// Aliases are separate fields, and the name .NET picks for a value shared by several names
        /// is unspecified. Empty and Aucune therefore copy None's full attribute list, and must
        /// keep it identical, so any alias yields the same labels.
        /// </summary>
        [EnumDisplayName("--")]
        [DescriptionConditional("--", "None")]
        [DescriptionConditional("--", "BranchementAvecMade")]
        [DescriptionConditional("--", "BranchementHorsMade")]
        [DescriptionConditional("--", "PoseBp")]
        [DescriptionConditional("--", "DeposeBp")]
        [DescriptionConditional("--", "ChangementCompteurSurExistant")]
        [DescriptionConditional("--", "DeposeDefinitive")]
        Empty = None,
    }
}
