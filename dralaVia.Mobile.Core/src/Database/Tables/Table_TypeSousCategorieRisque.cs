/*
 * Stores a risk sub-category together with the Id of its parent category and its sync status and
 * last sync time. A null source gives a row left at its defaults instead of throwing an exception.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_TypeSousCategorieRisque : ITypeSousCategorieRisque, ISynchronizable
    {
        public const string TableName = "TypeSousCategorieRisque";

        public Table_TypeSousCategorieRisque() { }

        public Table_TypeSousCategorieRisque(ITypeSousCategorieRisque other)
        {
            // With a null source, Id and both foreign keys are 0, Libelle is null and LastSync is
            // DateTime.MinValue.
            if (other == null) return;

            Id = other.Id;
            Libelle = other.Libelle;
            FkIdTypeCategorieRisque = other.FkIdTypeCategorieRisque;
            FkIdPlaqueERDF = other.FkIdPlaqueERDF;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
        }

        /// <summary>
        /// The key is supplied with the data, not generated by the database.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string Libelle { get; set; }
        /// <summary>
        /// Holds the Id of the parent TypeCategorieRisque row, copied as is from the source.
        /// </summary>
        public int FkIdTypeCategorieRisque { get; set; }
        public int FkIdPlaqueERDF { get; set; }

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }
}
