using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Site control of an affaire, run with a control range (FkIdGammeControle). A negative Id marks
    /// a control created on the device. Status holds a ControleChantierStateEnum value.
    /// </summary>
    public interface IControleChantierControle : ISynchronizable
    {
        int Id { get; }
        int FkIdAffaire { get; }
        int FkIdGammeControle { get; }
        int Tranche { get; }
        int Niveau { get; }
        int TypePrestation { get; }
        int Status { get; }
        string Entreprise { get; }
        string Commentaire { get; }
        string CommentaireAll { get; }
        string Libelle { get; }
        Guid? FkIdValideurVoulu { get; }
        string FkIdControleur { get; }
        string Author { get; }
        string AuthorId { get; }
        DateTime? Date { get; }
        int Completude { get; }
        int Conformite { get; }
        int CountBloquant { get; }
        IReadOnlyList<IControleChantierReponse> Items { get; }
    }

    /// <summary>
    /// Answer to one question (FkIdQuestion) of a control. Value holds a
    /// TypeControleChantierReponse value.
    /// </summary>
    public interface IControleChantierReponse
    {
        int Id { get; }
        int FkIdQuestion { get; }
        int Value { get; }
        string Justification { get; }
        string Author { get; }
        string AuthorId { get; }
        IReadOnlyList<IPieceJointe> PiecesJointes { get; }
    }

    /// <summary>
    /// What the server gives to start a control on an affaire: the companies that may be controlled.
    /// </summary>
    public interface IControleChantierConfigurationResult
    {
        IReadOnlyList<IControleChantierConfiguration> Items { get; }
    }
}
