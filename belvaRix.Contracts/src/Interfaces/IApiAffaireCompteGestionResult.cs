namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Affaire of the user's management account.
    /// </summary>
    public interface IApiAffaireCompteGestionResult
    {
        string NumeroIEP { get; }
        int AffaireId { get; }
        string NomCA { get; }
        string NomRIP { get; }
        int FkIdTypeDossier { get; }
    }
}
