using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Contact request of an affaire, its answer and attachments. SyncStatus and LastSync stay on
    /// the device.
    /// </summary>
    [DataContract]
    public class Contact : IContact
    {
        public Contact() { }

        /// <summary>
        /// Copy; the attachments are copied into a new list.
        /// </summary>
        public Contact(IContact other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdAffaire = other.FkIdAffaire;
            Created = other.Created;
            Reponse = other.Reponse;
            FkIdAffaireEtape = other.FkIdAffaireEtape;
            LibelleAffaire = other.LibelleAffaire;
            NumeroIEP = other.NumeroIEP;
            FkIdTypePrestation = other.FkIdTypePrestation;
            FkIdEtapeActionPossible = other.FkIdEtapeActionPossible;
            Tranche = other.Tranche;
            Entreprise = other.Entreprise;
            Objet = other.Objet;
            Author = other.Author;
            AuthorType = other.AuthorType;
            AuthorId = other.AuthorId;
            AuthorParentId = other.AuthorParentId;
            Destinataire = other.Destinataire;
            DestinataireType = other.DestinataireType;
            DestinataireId = other.DestinataireId;
            DestinataireParentId = other.DestinataireParentId;
            ReponseAuthor = other.ReponseAuthor;
            ReponseAuthorId = other.ReponseAuthorId;
            CanRepondre = other.CanRepondre;
            Closed = other.Closed;
            Cc = other.Cc;
            Message = other.Message;
            CanEditContactPa = other.CanEditContactPa;
            CanViewContactPa = other.CanViewContactPa;
            CanSolderContact = other.CanSolderContact;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.PiecesJointes != null)
                PiecesJointes.AddRange(other.PiecesJointes.Select(PieceJointe.FromContract));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdAffaire { get; set; }
        [DataMember(Order = 3)] public DateTime Created { get; set; }
        [DataMember(Order = 4)] public string Reponse { get; set; }
        [DataMember(Order = 5)] public int? FkIdAffaireEtape { get; set; }
        [DataMember(Order = 6)] public string LibelleAffaire { get; set; }
        [DataMember(Order = 7)] public string NumeroIEP { get; set; }
        [DataMember(Order = 8)] public int FkIdTypePrestation { get; set; }
        [DataMember(Order = 9)] public int? FkIdEtapeActionPossible { get; set; }
        [DataMember(Order = 10)] public int Tranche { get; set; }
        [DataMember(Order = 11)] public string Entreprise { get; set; }
        [DataMember(Order = 12)] public string Objet { get; set; }
        [DataMember(Order = 13)] public string Author { get; set; }
        [DataMember(Order = 14)] public int AuthorType { get; set; }
        [DataMember(Order = 15)] public string AuthorId { get; set; }
        [DataMember(Order = 16)] public string AuthorParentId { get; set; }
        [DataMember(Order = 17)] public string Destinataire { get; set; }
        [DataMember(Order = 18)] public int DestinataireType { get; set; }
        [DataMember(Order = 19)] public string DestinataireId { get; set; }
        [DataMember(Order = 20)] public string DestinataireParentId { get; set; }
        [DataMember(Order = 21)] public string ReponseAuthor { get; set; }
        [DataMember(Order = 22)] public string ReponseAuthorId { get; set; }
        [DataMember(Order = 23)] public bool CanRepondre { get; set; }
        [DataMember(Order = 24)] public DateTime? Closed { get; set; }
        [DataMember(Order = 25)] public string Cc { get; set; }
        [DataMember(Order = 26)] public string Message { get; set; }
        [DataMember(Order = 27)] public bool CanEditContactPa { get; set; }
        [DataMember(Order = 28)] public bool CanViewContactPa { get; set; }
        [DataMember(Order = 29)] public bool CanSolderContact { get; set; }
        [DataMember(Order = 30)] public List<PieceJointe> PiecesJointes { get; set; } = new List<PieceJointe>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IPieceJointe> IEchange.PiecesJointes => PiecesJointes;
    }
}
