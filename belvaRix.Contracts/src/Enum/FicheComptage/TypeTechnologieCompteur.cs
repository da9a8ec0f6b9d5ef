using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    /// <summary>
    /// Meter technology; 0 means not chosen.
    /// </summary>
    public enum TypeTechnologieCompteur
    {
        [EnumDisplayName("--")]
        None = 0,
        [EnumDisplayName("Linky")]
        Linky = 1,
        [EnumDisplayName("Compteur électronique")]
        CBE = 2,
        [EnumDisplayName("Compteur électromécanique")]
        CEM = 3,

        // Names the callers use for the same values, with the same attributes.
        [EnumDisplayName("--")]
        Aucune = None,
        [EnumDisplayName("--")]
        Empty = None,
    }
}
