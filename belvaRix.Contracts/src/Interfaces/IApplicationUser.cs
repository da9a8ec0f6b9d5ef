using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Connected user, as carried by the JSON web token.
    /// </summary>
    public interface IApplicationUser
    {
        Guid Id { get; }
        string Nom { get; }
        string Prenom { get; }
        string Mail { get; }
        string Mobile { get; }
        string Nni { get; }
        bool IsInterne { get; }
        Guid? ParentId { get; }
        IEnumerable<int> Plaques { get; }
        IEnumerable<string> Roles { get; }
        int AuthorizedFeatures { get; }
        int TypeInterVALNODEX { get; }
        int TypeInterER { get; }
        int TypeInterBrcht { get; }
    }
}
