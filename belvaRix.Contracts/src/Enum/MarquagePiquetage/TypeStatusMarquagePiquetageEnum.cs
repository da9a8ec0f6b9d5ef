using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.MarquagePiquetage
{
    /// <summary>
    /// Status of a marquage-piquetage: a draft, sent to a validator (EnAttente, which the server
    /// calls Soumis), or validated. A rejected one goes back to Brouillon.
    /// </summary>
    public enum TypeStatusMarquagePiquetageEnum
    {
        [EnumDisplayName("Brouillon")]
        Brouillon = 0,

        [EnumDisplayName("En attente de validation")]
        EnAttente = 2,

        [EnumDisplayName("Validée")]
        Valide = 1,

        [EnumDisplayName("En attente de validation")]
        Soumis = EnAttente,
    }
}
