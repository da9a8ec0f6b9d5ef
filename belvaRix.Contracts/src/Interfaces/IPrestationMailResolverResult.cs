/*
 * Adds a get-only Entreprise string and an integer TypePrestation to a mail resolver result.
 */
namespace belvaRix.Contracts.Interfaces
{
    public interface IPrestationMailResolverResult : IMailResolverResult
    {
        string Entreprise { get; }

        int TypePrestation { get; }
    }
}
