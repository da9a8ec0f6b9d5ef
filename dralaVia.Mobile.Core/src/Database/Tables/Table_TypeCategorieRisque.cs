/*
 * Stores a risk category reference row for local use, along with the sync status and last sync
 * time required by ISynchronizable. The copy constructor accepts a null source and then returns a
 * row left at its defaults.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_TypeCategorieRisque : ITypeCategorieRisque, ISynchronizable
    {
        public const string TableName = "TypeCategorieRisque";

        public Table_TypeCategorieRisque() { }

        public Table_TypeCategorieRisque(ITypeCategorieRisque other)
        {
            // With a null source, Id is 0, Libelle is null, FkIdPlaqueERDF is 0 and LastSync is
            // DateTime.MinValue.
            if (other == null) return;

            Id = other.Id;
            Libelle = other.Libelle;
            FkIdPlaqueERDF = other.FkIdPlaqueERDF;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
        }

        /// <summary>
        /// Ids come from the source data, and EF does not generate them.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string Libelle { get; set; }
        public int FkIdPlaqueERDF { get; set; }

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }
}
