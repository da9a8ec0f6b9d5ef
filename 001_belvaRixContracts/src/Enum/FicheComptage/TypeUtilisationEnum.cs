using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    /// <summary>
    /// Use of the connection; 0 shows "Non défini".
    /// </summary>
    public enum TypeUtilisationEnum
    {
        [EnumDisplayName("Non défini")]
        NonDefinie = 0,

        [EnumDisplayName("Consommation")]
        Consommation = 1,
        
        [EnumDisplayName("Production")]
        Production = 2
    }
}
