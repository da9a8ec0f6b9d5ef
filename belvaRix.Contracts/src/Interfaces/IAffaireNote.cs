using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Note taken on an affaire by an intervenant, with an optional reminder (Alarme).
    /// </summary>
    public interface IAffaireNote : ISynchronizable
    {
        int Id { get; }
        string FkIdIntervenant { get; }
        int FkIdAffaire { get; }
        DateTime Created { get; }
        DateTime Modified { get; }
        DateTime? Alarme { get; }
        string Contenu { get; }
        IReadOnlyList<IPieceJointe> PiecesJointes { get; }
    }
}
