using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Person taking part in an affaire. GroupId and RoleId hold IntervenantAffaireGroups and
    /// IntervenantAffaireRoles values; Interlocuteur is the person to reach for a company.
    /// </summary>
    public interface IIntervenantAffaire
    {
        string Id { get; }
        string Entreprise { get; }
        string NomPrenom { get; }
        string Telephone { get; }
        string Email { get; }
        int GroupId { get; }
        int RoleId { get; }
        int MaskDroit { get; }
        int TypeLiaison { get; }
        string MailContrat { get; }
        IIntervenantAffaire Interlocuteur { get; }
    }

    /// <summary>
    /// Company that may run the site controls of an affaire: its tranches (number, name) and the
    /// control ranges (gammes) it may use.
    /// </summary>
    public interface IControleChantierConfiguration : IIntervenantAffaire
    {
        IDictionary<int, string> Tranches { get; }
        IReadOnlyList<int> GetAvailableGammes();
    }
}
