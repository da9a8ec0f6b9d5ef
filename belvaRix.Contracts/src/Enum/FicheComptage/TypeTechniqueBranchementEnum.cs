/*
 * Connection techniques with long display labels; Undef = 0 is shown as "Aucun", and the other
 * values run from 1 to 8.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeTechniqueBranchementEnum
    {
        [EnumDisplayName("Aucun")]
        Undef = 0,

        [EnumDisplayName("Branchement complet aérien")] 
        AERI = 1,

        [EnumDisplayName("Branchement complet aéro-souterrain")] 
        AESO = 2,

        [EnumDisplayName("Branchement complet souterrain")] 
        SOUT = 3,

        [EnumDisplayName("Ajout de compteur sur branchement existant")] 
        ACBE = 4,

        [EnumDisplayName("Liaison privative")] 
        LP = 5,

        [EnumDisplayName("Liaison publique souterraine")] 
        LPS = 6,

        [EnumDisplayName("Liaison publique aéro-souterraine")] 
        LPAS = 7,

        [EnumDisplayName("Dérivation individuelle dans un immeuble")] 
        DIDI = 8
    }
}
