namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Recipient resolved for a kind of intervenant (ForType) of an affaire. IsFallback tells that
    /// the default recipient was taken because none was found.
    /// </summary>
    public interface IMailResolverResult
    {
        string Id { get; }
        int ForType { get; }
        string Mail { get; }
        string NomComplet { get; }
        bool IsFallback { get; }
        string InitialTypeIntervenantString { get; }
    }
}
