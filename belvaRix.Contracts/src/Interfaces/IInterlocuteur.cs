using belvaRix.Contracts.Enum.Branchement;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Person to reach about a connection service (prestation) of an affaire.
    /// </summary>
    public interface IInterlocuteur
    {
        string NomPrenom { get; }
        string Tel { get; }
        TypeInterlocuteurBranchement Type { get; }
        CategoryInterlocuteurBranchement Category { get; }
        string RoleName { get; }
        int PrestationId { get; }
        string PrestationName { get; }
        string EntrepriseName { get; }
    }
}
