/*
 * Affaire participant groups with explicit values 0 through 8, where 0 is Inconnu.
 */
namespace belvaRix.Contracts.Enum
{
    public enum IntervenantAffaireGroups
    {
        Inconnu = 0,

        Interne = 1,

        PrestataireCarto = 2,

        PrestataireRecolement = 3,

        PrestataireEtudes = 4,

        PrestataireTravaux = 5,

        Collectivite = 6,

        Organisme = 7,


        SyndicatElectrification = 8
    }
}
