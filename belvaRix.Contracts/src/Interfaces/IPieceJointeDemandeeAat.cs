using System;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Kind of attachment asked for in an AAT, per plaque.
    /// </summary>
    public interface IPieceJointeDemandeeAat
    {
        int Id { get; }
        string Libelle { get; }
        DateTime? Created { get; }
        DateTime? Modified { get; }
        string Author { get; }
        int FkIdPlaqueVALNODEX { get; }
    }
}
