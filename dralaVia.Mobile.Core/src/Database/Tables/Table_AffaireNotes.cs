/*
 * Stores an affaire note locally, keyed by the source's Id. The constructor copies every
 * IAffaireNote field, including SyncStatus and LastSync, but not CalendarEventId.
 */
using belvaRix.Contracts.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_AffaireNotes : IAffaireNote
    {
        public const string TableName = "AffaireNotes";

        public Table_AffaireNotes() 
        { }

        public Table_AffaireNotes(IAffaireNote other)
        {
            Id = other.Id;
            FkIdIntervenant = other.FkIdIntervenant;
            FkIdAffaire = other.FkIdAffaire;
            Created = other.Created;
            Modified = other.Modified;
            Alarme = other.Alarme;
            Contenu = other.Contenu;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string FkIdIntervenant { get; set; }

        public int FkIdAffaire { get; set; }

        public DateTime Created { get; set; }

        public DateTime Modified { get; set; }

        public DateTime? Alarme { get; set; }

        public string Contenu { get; set; }

        /// <summary>
        /// The constructor does not copy this field, so a new row starts with null here until it is
        /// assigned.
        /// </summary>
        public string CalendarEventId { get; set; }

        public SyncStatus SyncStatus { get; set; }

        public DateTime LastSync { get; set; }

        /// <summary>
        /// Returns a new empty array on every read, so attachments are never kept on this row.
        /// </summary>
        IReadOnlyList<IPieceJointe> IAffaireNote.PiecesJointes => new IPieceJointe[0];
    }
}
