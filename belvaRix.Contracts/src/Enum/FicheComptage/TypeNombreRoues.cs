/*
 * Wheel counts; each value equals the number it labels (5, 6), and None = 0.
 */
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeNombreRoues
    {
        [EnumDisplayName("--")]
        None = 0,
        [EnumDisplayName("5")]
        R5 = 5,
        [EnumDisplayName("6")]
        R6 = 6,
    }
}
