/*
 * Holds the readings of one meter, keyed by FkIdCompteur, so each meter has at most one index row.
 * The copy constructor copies the six nullable reading fields from any IIndex.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.Mobile.Core.Database.Tables.FicheComptage
{
    [Table(TableName)]
    public class Table_FicheComptageIndex : IIndex
    {
        public const string TableName = "FicheComptageIndex";

        public Table_FicheComptageIndex() { }

        public Table_FicheComptageIndex(IIndex other)
        {
            FkIdCompteur = other.FkIdCompteur;
            BlancHc = other.BlancHc;
            BlancHp = other.BlancHp;
            BleuHc = other.BleuHc;
            BleuHp = other.BleuHp;
            RougeHc = other.RougeHc;
            RougeHp = other.RougeHp;
        }


        /// <summary>
        /// The meter foreign key is also the primary key and is not generated, so a second row for
        /// the same meter is a key conflict.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int FkIdCompteur { get; set; }
        /// <summary>
        /// Each reading is nullable, so a missing value is stored as NULL rather than as zero.
        /// </summary>
        public int? BlancHc { get; set; }
        public int? BlancHp { get; set; }
        public int? BleuHc { get; set; }
        public int? BleuHp { get; set; }
        public int? RougeHc { get; set; }
        public int? RougeHp { get; set; }
    }
}
