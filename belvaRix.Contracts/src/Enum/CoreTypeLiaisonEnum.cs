/*
 * Link types with explicit values from 0 (Aucune) through 4.
 */
namespace belvaRix.Contracts.Enum
{
    public enum CoreTypeLiaisonEnum
    {
        Aucune = 0,

        PrestataireTravaux = 1,

        PrestataireEtudes = 2,

        PrestataireCartographe = 3,

        PrestataireCartographeRecollement = 4,
    }
}
