/*
 * Maps kinds 0 to 5 to French display names through EnumDisplayName, with Undef at 0 as the
 * default. The aliases below reuse these numbers and repeat the matching display name.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Branchement
{
    public enum TypePrestationPposr
    {
        [EnumDisplayName("Jalon non défini")]
        Undef = 0,

        [EnumDisplayName("Etude Devis")]
        ETU_D = 1,

        [EnumDisplayName("Etude Technique")]
        ETU_T = 2,

        [EnumDisplayName("Terrassement")]
        TRAV_T = 3,

        [EnumDisplayName("Branchement")]
        TRAV_B = 4,

        [EnumDisplayName("Branchement et Terrassement")]
        TRAV_BT = 5,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("Jalon non défini")]
        Inconnue = Undef,
        [EnumDisplayName("Branchement")]
        Raccordement = TRAV_B,
        [EnumDisplayName("Terrassement")]
        Transformation = TRAV_T,
        [EnumDisplayName("Branchement et Terrassement")]
        TransfoRaccordement = TRAV_BT,
        /// <summary>
        /// PoseRacco equals TRAV_T (3), as Transformation does. Converting 3 back to a name may
        /// return any of those three names, and the same holds for TRAV_B and TRAV_BT.
        /// </summary>
        [EnumDisplayName("Terrassement")]
        PoseRacco = TRAV_T,
        [EnumDisplayName("Branchement")]
        MiseEnService = TRAV_B,
        [EnumDisplayName("Branchement et Terrassement")]
        TransfoComptageMes = TRAV_BT,
    }
}
