using System;
using System.Collections.Generic;

namespace belvaRix.Contracts.Interfaces
{
    /// <summary>
    /// Message exchanged about an affaire (contact, point d'arrêt...), with its attachments.
    /// </summary>
    public interface IEchange : ISynchronizable
    {
        int Id { get; }
        int FkIdAffaire { get; }
        DateTime Created { get; }
        string NumeroIEP { get; }
        string Objet { get; }
        string Author { get; }
        string Destinataire { get; }
        string Reponse { get; }
        bool CanRepondre { get; }
        IReadOnlyList<IPieceJointe> PiecesJointes { get; }
    }

    /// <summary>
    /// Contact request of an affaire and its answer. AuthorType and DestinataireType hold
    /// TypeIntervenantEnum values.
    /// </summary>
    public interface IContact : IEchange
    {
        int? FkIdAffaireEtape { get; }
        string LibelleAffaire { get; }
        int FkIdTypePrestation { get; }
        int? FkIdEtapeActionPossible { get; }
        int Tranche { get; }
        string Entreprise { get; }
        int AuthorType { get; }
        string AuthorId { get; }
        string AuthorParentId { get; }
        int DestinataireType { get; }
        string DestinataireId { get; }
        string DestinataireParentId { get; }
        string ReponseAuthor { get; }
        string ReponseAuthorId { get; }
        DateTime? Closed { get; }
        string Cc { get; }
        string Message { get; }
        bool CanEditContactPa { get; }
        bool CanViewContactPa { get; }
        bool CanSolderContact { get; }
    }
}
