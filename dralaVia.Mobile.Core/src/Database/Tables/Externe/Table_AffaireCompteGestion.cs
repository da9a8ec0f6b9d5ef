using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// One management account result; the table is replaced as a whole on each refresh, so the
    /// key is local.
    /// </summary>
    [Table(TableName)]
    public class Table_AffaireCompteGestion : IApiAffaireCompteGestionResult
    {
        public const string TableName = "AffairesCompteGestion";

        public Table_AffaireCompteGestion() { }

        public Table_AffaireCompteGestion(IApiAffaireCompteGestionResult other)
        {
            NumeroIEP = other.NumeroIEP;
            AffaireId = other.AffaireId;
            NomCA = other.NomCA;
            NomRIP = other.NomRIP;
            FkIdTypeDossier = other.FkIdTypeDossier;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string NumeroIEP { get; set; }
        public int AffaireId { get; set; }
        public string NomCA { get; set; }
        public string NomRIP { get; set; }
        public int FkIdTypeDossier { get; set; }
    }
}
