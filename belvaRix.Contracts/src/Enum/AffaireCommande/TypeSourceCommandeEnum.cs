/*
 * Order source codes with Manual at 0, so it is the default.
 */
namespace belvaRix.Contracts.Enum.AffaireCommande
{
    public enum TypeSourceCommandeEnum
    {
        Manual = 0,
        OGED = 1,
        Reconstruct = 2
    }
}
