using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    /// <summary>
    /// Form statuses; member names differ from display names, e.g. Valide shows "Soumise".
    /// </summary>
    public enum TypeStatutFicheComptage
    {
        [EnumDisplayName("Brouillon")]
        EnCreation = 0,
        [EnumDisplayName("Complétée")]
        Enregistre = 1,
        [EnumDisplayName("Soumise")]
        Valide = 2,
        [EnumDisplayName("Transmise")]
        Transmise = 3
    }
}
