/*
 * Maps an IInspectionCommunePrealable to a synchronizable table row that holds its scalar fields.
 * The copy constructor copies each stored column from the source, including sync status, last sync
 * time and modification time. The collection properties are marked NotMapped, so they are not
 * columns and the constructor does not copy them. Both attachment lists return empty arrays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    /// <summary>
    /// The attribute reads the public TableName constant, so the table name is defined once and
    /// other code can reference the same value.
    /// </summary>
    [Table(TableName)]
    public class Table_InspectionCommunePrealable : IInspectionCommunePrealable, ISynchronizable
    {
        public const string TableName = "InspectionCommunePrealable";
        public Table_InspectionCommunePrealable() { }
        public Table_InspectionCommunePrealable(IInspectionCommunePrealable other)
        {
            Id = other.Id;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            Modified = other.Modified;
            AutresContraintes = other.AutresContraintes;
            Author = other.Author;
            DateICP = other.DateICP;
            ConsistanceTravaux = other.ConsistanceTravaux;
            SolrenorCEDA = other.SolrenorCEDA;
            SolrenorMOAR = other.SolrenorMOAR;
            IsBrouillon = other.IsBrouillon;
            CdaEtudeChecked = other.CdaEtudeChecked;
            CdaTravauxChecked = other.CdaTravauxChecked;
            DossierArticleR32325Checked = other.DossierArticleR32325Checked;
            DceChecked = other.DceChecked;
            AutreChecked = other.AutreChecked;
            AutreSaisie = other.AutreSaisie;
            InstructionsSpecifiquesDesEE = other.InstructionsSpecifiquesDesEE;
            Convocateur = other.Convocateur;
            NumAffaire = other.NumAffaire;
            NumeroTranche = other.NumeroTranche;
            PlaqueSolrenor = other.PlaqueSolrenor;
        }
        /// <summary>
        /// Id is not generated by the database. The source's key is stored as is, so it must be
        /// unique within this table.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
        public DateTime Modified { get; set; }
        public string AutresContraintes { get; set; }
        public string Author { get; set; }
        /// <summary>
        /// Nullable, so a record without a DateICP keeps null rather than a default date.
        /// </summary>
        public DateTime? DateICP { get; set; }
        public string ConsistanceTravaux { get; set; }
        public string SolrenorCEDA { get; set; }
        public string SolrenorMOAR { get; set; }
        public bool IsBrouillon { get; set; }
        
        public bool CdaEtudeChecked { get; set; }
        public bool CdaTravauxChecked { get; set; }
        public bool DossierArticleR32325Checked { get; set; }
        public bool DceChecked { get; set; }
        public bool AutreChecked { get; set; }
        public string AutreSaisie { get; set; }
        public string InstructionsSpecifiquesDesEE { get; set; }
        public string Convocateur { get; set; }
        public string NumAffaire { get; set; }
        public string NumeroTranche { get; set; }
        public int PlaqueSolrenor { get; set; }
        
        [NotMapped]
        public IReadOnlyList<IIntervenantICP> Intervenants { get; }
        [NotMapped]
        public IReadOnlyList<IRisqueICP> Risques { get; }
        /// <summary>
        /// Both attachment properties return the shared empty array from Array.Empty on each read,
        /// so this row never holds attachments.
        /// </summary>
        [NotMapped]
        public IReadOnlyList<IPieceJointe> PiecesJointesConsistances => Array.Empty<IPieceJointe>();
        [NotMapped]
        public IReadOnlyList<IPieceJointe> PiecesJointesAutresContraintes => Array.Empty<IPieceJointe>();
    }
}
