/*
 * Intervention kinds with their display labels; their names are the keys used by other enums'
 * conditional labels.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeIntervention
    {
        /// <summary>
        /// Values start at 1, so the default value 0 has no name and no label.
        /// </summary>
        [EnumDisplayName("Branchement neuf")]
        BranchementNeuf = 1,

        [EnumDisplayName("Branchement provisoire")]
        BranchementProvisoire = 2,

        [EnumDisplayName("Modification de branchement")]
        ModificationDeBranchement = 3
    }
}
