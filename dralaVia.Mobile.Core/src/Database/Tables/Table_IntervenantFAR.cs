/*
 * Maps an IIntervenantFAR to a table row, and the copy constructor copies each of its fields. Id
 * is the key and is taken from the source instead of being generated by the database.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_IntervenantFAR : IIntervenantFAR
    {
        public const string TableName = "IntervenantFAR";
        public Table_IntervenantFAR() { }
        public Table_IntervenantFAR(IIntervenantFAR other)
        {
            Id = other.Id;
            NomPrenomLibelle = other.NomPrenomLibelle;
            TypePresence = other.TypePresence;
            Mail = other.Mail;
            FkIdIntervenant = other.FkIdIntervenant;
            Activite = other.Activite;
            FkIdFicheAnalyseRisques = other.FkIdFicheAnalyseRisques;
        }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Activite { get; set; }
        public string NomPrenomLibelle { get; set; }
        public int TypePresence { get; set; }
        public string Mail { get; set; }
        /// <summary>
        /// This column is stored as a string, while FkIdFicheAnalyseRisques is an int.
        /// </summary>
        public string FkIdIntervenant { get; set; }
        public int FkIdFicheAnalyseRisques { get; set; }
    }
}
