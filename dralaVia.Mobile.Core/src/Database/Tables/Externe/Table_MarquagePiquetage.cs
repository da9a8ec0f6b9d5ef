using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// Marking-staking record. Its operators are rows of their own (FkIdMarquagePiquetage), so
    /// Exploitants is not stored here. Ids below zero are local ones the server has not assigned
    /// yet; LastFilesSync is when its file list was last fetched.
    /// </summary>
    [Table(TableName)]
    public class Table_MarquagePiquetage : IMarquagePiquetage
    {
        public const string TableName = "MarquagePiquetage";

        public Table_MarquagePiquetage() { }

        public Table_MarquagePiquetage(IMarquagePiquetage other)
        {
            Id = other.Id;
            UpdateFrom(other);
        }

        /// <summary>
        /// Copies every contract field but the key; LastFilesSync is left as it is.
        /// </summary>
        public void UpdateFrom(IMarquagePiquetage other)
        {
            FkIdAffaire = other.FkIdAffaire;
            FkIdAffaireEtape = other.FkIdAffaireEtape;
            Author = other.Author;
            Creator = other.Creator;
            Created = other.Created;
            Modified = other.Modified;
            Status = other.Status;
            TypeMarquagePiquetage = other.TypeMarquagePiquetage;
            Lieu = other.Lieu;
            GuichetUnique = other.GuichetUnique;
            TypeDt = other.TypeDt;
            FkIdValideur = other.FkIdValideur;
            NameValideur = other.NameValideur;
            TypeElementPrisEnCompteEnum = other.TypeElementPrisEnCompteEnum;
            TypeNatureTravauxEnum = other.TypeNatureTravauxEnum;
            TypeTechniqueEnum = other.TypeTechniqueEnum;
            AutreTechniqueForageHorizontal = other.AutreTechniqueForageHorizontal;
            AutreTechniqueForageVertical = other.AutreTechniqueForageVertical;
            AutreTechniquePose = other.AutreTechniquePose;
            AutreTechniqueTFE = other.AutreTechniqueTFE;
            AutreTechniqueAutre = other.AutreTechniqueAutre;
            Commentaire = other.Commentaire;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int FkIdAffaire { get; set; }
        public int FkIdAffaireEtape { get; set; }
        public string Author { get; set; }
        public string Creator { get; set; }
        public DateTime Created { get; set; }
        public DateTime Modified { get; set; }
        public int Status { get; set; }
        public int TypeMarquagePiquetage { get; set; }
        public string Lieu { get; set; }
        public string GuichetUnique { get; set; }
        public int TypeDt { get; set; }
        public string FkIdValideur { get; set; }
        public string NameValideur { get; set; }
        public int TypeElementPrisEnCompteEnum { get; set; }
        public int TypeNatureTravauxEnum { get; set; }
        public int TypeTechniqueEnum { get; set; }
        public string AutreTechniqueForageHorizontal { get; set; }
        public string AutreTechniqueForageVertical { get; set; }
        public string AutreTechniquePose { get; set; }
        public string AutreTechniqueTFE { get; set; }
        public string AutreTechniqueAutre { get; set; }
        public string Commentaire { get; set; }
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
        public DateTime? LastFilesSync { get; set; }

        [NotMapped]
        IReadOnlyList<IExploitantReseau> IMarquagePiquetage.Exploitants => new IExploitantReseau[0];

        /// <summary>
        /// Files to delete are marked on the file rows, not kept here.
        /// </summary>
        [NotMapped]
        IReadOnlyList<int> IMarquagePiquetage.PieceJointeToDelete
        {
            get => new int[0];
            set { }
        }
    }
}
