using belvaRix.Contracts.Enum.Branchement;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Connection service (prestation) of an affaire.
    /// </summary>
    public interface IPrestationApi
    {
        int Id { get; }
        string EntrepriseName { get; }
        string NumeroPrestationOsr { get; }
        TypePrestationPposr TypePrestationTyped { get; }
        EtatPrestationPposrEnum EtatPrestation { get; }
        bool IsModifiableByIntervenant { get; }
    }
}
