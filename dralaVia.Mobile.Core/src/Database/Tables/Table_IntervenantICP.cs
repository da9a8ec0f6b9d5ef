/*
 * Maps an IIntervenantICP to a table row. The copy constructor copies every property, including
 * PhasesPlanning. That list is NotMapped, so only the scalar fields become columns and the phases
 * exist only on the in-memory object. Id is taken from the source rather than generated by the
 * database.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_IntervenantICP : IIntervenantICP
    {
        public const string TableName = "IntervenantICP";
        public Table_IntervenantICP() { }
        public Table_IntervenantICP(IIntervenantICP other)
        {
            Id = other.Id;
            RemarquesAvis = other.RemarquesAvis;
            NomPrenomLibelle = other.NomPrenomLibelle;
            TypePresence = other.TypePresence;
            Telephone = other.Telephone;
            Mail = other.Mail;
            Qualification = other.Qualification;
            NbSalariesAffectes = other.NbSalariesAffectes;
            IsTemporaire = other.IsTemporaire;
            FkIdIntervenant = other.FkIdIntervenant;
            FkIdInspectionCommunePrealable = other.FkIdInspectionCommunePrealable;
            IsPresent = other.IsPresent;
            IsChargeDeLaSecurite = other.IsChargeDeLaSecurite;
            Activite = other.Activite;
            // This assigns the source's list reference, so both objects share the same phases
            // list.
            PhasesPlanning = other.PhasesPlanning;
        }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string RemarquesAvis { get; set; }
        public string Activite { get; set; }
        public string NomPrenomLibelle { get; set; }
        public int TypePresence { get; set; }
        public string Telephone { get; set; }
        public string Mail { get; set; }
        public string Qualification { get; set; }
        /// <summary>
        /// Nullable, so a missing value is stored as null rather than 0.
        /// </summary>
        public int? NbSalariesAffectes { get; set; }
        public bool IsTemporaire { get; set; }
        public string FkIdIntervenant { get; set; }
        public int FkIdInspectionCommunePrealable { get; set; }
        public bool IsPresent { get; set; }
        public bool IsChargeDeLaSecurite { get; set; }
        /// <summary>
        /// This is not a column, so a row read back from the table does not have this list set
        /// unless code assigns it again.
        /// </summary>
        [NotMapped]
        public IReadOnlyList<IPhasePlanningICP> PhasesPlanning { get; set; }
    }
}
