/*
 * Operation types, each labelled under the TypeIntervention name it belongs to. BranchementNeuf
 * gets the two MADE variants, BranchementProvisoire gets PoseBp and DeposeBp, and
 * ModificationDeBranchement gets ChangementCompteurSurExistant and DeposeDefinitive. Each
 * intervention list therefore holds "--" plus two operations.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeOperation
    {
        /// <summary>
        /// The display label "Non défini" differs from the "--" used in every keyed list.
        /// </summary>
        [EnumDisplayName("Non défini")]
        [DescriptionConditional("--", "BranchementNeuf")]
        [DescriptionConditional("--", "BranchementProvisoire")]
        [DescriptionConditional("--", "ModificationDeBranchement")]
        None = 0,

        [EnumDisplayName("Branchement neuf avec MADE")]
        [DescriptionConditional("Branchement neuf avec MADE", "BranchementNeuf")]
        BranchementAvecMade = 1,

        [EnumDisplayName("Branchement neuf hors MADE")]
        [DescriptionConditional("Branchement neuf hors MADE", "BranchementNeuf")]
        BranchementHorsMade = 2,

        [EnumDisplayName("Pose Branchement provisoire")]
        [DescriptionConditional("Pose Branchement provisoire", "BranchementProvisoire")]
        PoseBp = 3,

        [EnumDisplayName("Dépose Branchement provisoire")]
        [DescriptionConditional("Dépose Branchement provisoire", "BranchementProvisoire")]
        DeposeBp = 4,

        [EnumDisplayName("Changement de compteur sur branchement existant")]
        [DescriptionConditional("Changement de compteur sur branchement existant", "ModificationDeBranchement")]
        ChangementCompteurSurExistant = 5,

        [EnumDisplayName("Dépose définitive de compteur et branchement")]
        [DescriptionConditional("Dépose définitive de compteur et branchement", "ModificationDeBranchement")]
        DeposeDefinitive = 6,
    }
}
