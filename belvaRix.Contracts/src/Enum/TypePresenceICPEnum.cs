/*
 * Same numbers as TypePresenceEnum except 5, which has no member here. Autre is declared first yet
 * keeps 4.
 */
namespace belvaRix.Contracts.Enum
{
    public enum TypePresenceICPEnum
    {
        Autre = 4,
        EntrepriseUtilisatrice = 1,
        EntrepriseExterieure = 2,
        ReprésentantCHSCT = 3,
        EntrepriseUtilisatriceCeda = 6,
        Signataire = 7
    }
}
