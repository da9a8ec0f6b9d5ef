using System;

namespace belvaRix.Contracts.Api.Parameters
{
    /// <summary>
    /// Flags enum: modes combine with bitwise OR, and None (0) means no restriction.
    /// </summary>
    [Flags]
    public enum BoundedAffaireRequestMode
    {
        None = 0,

        // Restreint les affaires à celle de l'utilisateurs (chaque utilisateur d'une affaire a accès aux entreprises liées à l'affaire)
        OnlyUserAffaires = 1 << 0,
    }
}
