using System;

namespace belvaRix.Contracts.Enum.Branchement
{
    /// <summary>
    /// Solrenor is zero, so the default category is Solrenor.
    /// </summary>
    public enum CategoryInterlocuteurBranchement
    {
        Solrenor = 0,
        Intervenant = 1,
        Client = 2,

        // Names the callers use for the same values, with the same attributes.
        Prestataire = Intervenant,
    }
}
