/*
 * Presence roles numbered 1 to 7 with no member at 0. Two narrower presence enums reuse subsets of
 * these numbers.
 */
namespace belvaRix.Contracts.Enum
{
    public enum TypePresenceEnum
    {
        EntrepriseUtilisatrice = 1,
        EntrepriseExterieure = 2,
        ReprésentantCHSCT = 3,
        Autre = 4,
        SolrenorMoarRepresentant = 5,
        EntrepriseUtilisatriceCeda = 6,
        Signataire = 7

    }
}
