/*
 * Affaire participant roles numbered 0 to 7 by implicit increment from Generique = 0.
 */
namespace belvaRix.Contracts.Enum
{
    public enum IntervenantAffaireRoles
    {
        Generique = 0,
        ChargeProjet,
        ChargeConception,
        Cartographe,
        IR,
        MOAR,
        RIP,
        RepresentantEU
    }
}
