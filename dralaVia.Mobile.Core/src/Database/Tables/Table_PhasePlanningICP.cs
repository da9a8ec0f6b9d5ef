/*
 * Maps an IPhasePlanningICP to the PhasePlanningICP_T0 table, copying each field from the source.
 * The Id is supplied by the source rather than generated by the database.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_PhasePlanningICP : IPhasePlanningICP
    {
        public const string TableName = "PhasePlanningICP_T0";
        public Table_PhasePlanningICP() { }
        public Table_PhasePlanningICP(IPhasePlanningICP other)
        {
            Id = other.Id;
            Libelle = other.Libelle;
            DateDebutPhase = other.DateDebutPhase;
            DateFinPhase = other.DateFinPhase;
            FkIdIntervenantHasIcp = other.FkIdIntervenantHasIcp;
            NbSalariesAffectes = other.NbSalariesAffectes;
        }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Libelle { get; set; }
        /// <summary>
        /// The start and end dates are non-nullable, so every phase row holds both values. The copy
        /// does not compare their order.
        /// </summary>
        public DateTime DateDebutPhase { get; set; }
        public DateTime DateFinPhase { get; set; }
        public int FkIdIntervenantHasIcp { get; set; }
        public int NbSalariesAffectes { get; set; }
    }
}
