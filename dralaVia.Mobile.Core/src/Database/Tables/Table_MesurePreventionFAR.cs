/*
 * Maps an IMesurePreventionFAR to a table row, copying Libelle, ResponsableMiseEnOeuvre,
 * FkIdRisque and Id from the source.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(_tableName)]
    public class Table_MesurePreventionFAR : IMesurePreventionFAR
    {
        const string _tableName = "MesurePreventionFAR";

        public Table_MesurePreventionFAR() { }
        public Table_MesurePreventionFAR(IMesurePreventionFAR other)
        {
            // A null source is accepted and gives a row with default values: Id and FkIdRisque are
            // 0 and both strings are null.
            if (other == null)
                return;
            Libelle = other.Libelle;
            ResponsableMiseEnOeuvre = other.ResponsableMiseEnOeuvre;
            FkIdRisque = other.FkIdRisque;
            Id = other.Id;
        }
        /// <summary>
        /// The Id comes from the source, not from the database.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Libelle { get; set; }
        public string ResponsableMiseEnOeuvre { get; set; }
        public int FkIdRisque { get; set; }
    }
}
