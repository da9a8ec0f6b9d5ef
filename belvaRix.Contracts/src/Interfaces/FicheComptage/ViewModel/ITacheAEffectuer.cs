/*
 * Exposes a single get-only Libelle string.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface ITacheAEffectuer
    {
        string Libelle { get; }
    }
}
