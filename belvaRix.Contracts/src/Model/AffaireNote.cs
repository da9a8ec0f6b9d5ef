using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Note taken on an affaire, with its attachments. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class AffaireNote : IAffaireNote
    {
        public AffaireNote() { }

        public AffaireNote(IAffaireNote other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdIntervenant = other.FkIdIntervenant;
            FkIdAffaire = other.FkIdAffaire;
            Created = other.Created;
            Modified = other.Modified;
            Alarme = other.Alarme;
            Contenu = other.Contenu;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.PiecesJointes != null)
                PiecesJointes.AddRange(other.PiecesJointes.Select(PieceJointe.FromContract));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string FkIdIntervenant { get; set; }
        [DataMember(Order = 3)] public int FkIdAffaire { get; set; }
        [DataMember(Order = 4)] public DateTime Created { get; set; }
        [DataMember(Order = 5)] public DateTime Modified { get; set; }
        [DataMember(Order = 6)] public DateTime? Alarme { get; set; }
        [DataMember(Order = 7)] public string Contenu { get; set; }
        [DataMember(Order = 8)] public List<PieceJointe> PiecesJointes { get; set; } = new List<PieceJointe>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IPieceJointe> IAffaireNote.PiecesJointes => PiecesJointes;
    }
}
