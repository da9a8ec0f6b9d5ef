using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// Works-completion certificate. Ids below zero are local ones the server has not assigned
    /// yet; LastFilesSync is when its file list was last fetched.
    /// </summary>
    [Table(TableName)]
    public class Table_AttestationAchevementTravaux : IAttestationAchevementTravaux
    {
        public const string TableName = "AttestationAchevementTravaux";

        public Table_AttestationAchevementTravaux() { }

        public Table_AttestationAchevementTravaux(IAttestationAchevementTravaux other)
        {
            Id = other.Id;
            Author = other.Author;
            Modified = other.Modified;
            Created = other.Created;
            FkIdAffaireEtape = other.FkIdAffaireEtape;
            FkIdAffaire = other.FkIdAffaire;
            Status = other.Status;
            ConsistanceTravaux = other.ConsistanceTravaux;
            PlansConcernes = other.PlansConcernes;
            TravauxRestants = other.TravauxRestants;
            FkIdValideurVoulu = other.FkIdValideurVoulu;
            IsTravauxDone = other.IsTravauxDone;
            IsPrestaPresice1 = other.IsPrestaPresice1;
            IsPrestaPresice2 = other.IsPrestaPresice2;
            IsPrestaPresice3 = other.IsPrestaPresice3;
            IsPrestaInterdit = other.IsPrestaInterdit;
            DateValidation = other.DateValidation;
            FkIdValideur = other.FkIdValideur;
            FkIdEntreprise = other.FkIdEntreprise;
            FkIdCreator = other.FkIdCreator;
            TrancheName = other.TrancheName;
            HasAnyPgocFile = other.HasAnyPgocFile;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Author { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Created { get; set; }
        public int FkIdAffaireEtape { get; set; }
        public int FkIdAffaire { get; set; }
        public int Status { get; set; }
        public string ConsistanceTravaux { get; set; }
        public string PlansConcernes { get; set; }
        public string TravauxRestants { get; set; }
        public string FkIdValideurVoulu { get; set; }
        public bool? IsTravauxDone { get; set; }
        public bool IsPrestaPresice1 { get; set; }
        public bool IsPrestaPresice2 { get; set; }
        public bool IsPrestaPresice3 { get; set; }
        public bool IsPrestaInterdit { get; set; }
        public DateTime? DateValidation { get; set; }
        public string FkIdValideur { get; set; }
        public string FkIdEntreprise { get; set; }
        public string FkIdCreator { get; set; }
        public string TrancheName { get; set; }
        public bool HasAnyPgocFile { get; set; }
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
        public DateTime? LastFilesSync { get; set; }

        /// <summary>
        /// Files to delete are only sent with a save, never stored.
        /// </summary>
        [NotMapped]
        IReadOnlyList<int> IAttestationAchevementTravaux.PieceJointeToDelete => new int[0];
    }
}
