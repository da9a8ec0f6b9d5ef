using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// File of a works-completion certificate, keyed by the server id. LocalPath is set once the
    /// file is on the device.
    /// </summary>
    [Table(TableName)]
    public class Table_AttestationAchevementTravauxFile : IAttestationAchevementTravauxFileLocal
    {
        public const string TableName = "AttestationAchevementTravauxFile";

        public Table_AttestationAchevementTravauxFile() { }

        public Table_AttestationAchevementTravauxFile(IAttestationAchevementTravauxFile other)
        {
            Id = other.Id;
            Name = other.Name;
            Size = other.Size;
            AffaireId = other.AffaireId;
            EtapeId = other.EtapeId;
            ChampsId = other.ChampsId;
            FkIdAAT = other.FkIdAAT;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public int AffaireId { get; set; }
        public int EtapeId { get; set; }
        public int ChampsId { get; set; }
        public int FkIdAAT { get; set; }
        public string LocalUri { get; set; }
        public string LocalPath { get; set; }
    }
}
