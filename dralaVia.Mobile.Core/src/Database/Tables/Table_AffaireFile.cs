/*
 * Stores the metadata of an affaire file locally, keyed by the source's Id. The constructor copies
 * only the IAffaireFile fields. LocalUri and LocalPath stay null until other code records where
 * the file sits on the device.
 */
using belvaRix.Contracts.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_AffaireFile : IAffaireFileLocal
    {
        public const string TableName = "AffaireFile";


        public Table_AffaireFile() { }

        public Table_AffaireFile(IAffaireFile other)
        {
            Id = other.Id;
            Name = other.Name;
            Size = other.Size;
            AffaireId = other.AffaireId;
            EtapeId = other.EtapeId;
            ChampsId = other.ChampsId;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string Name { get; set; }

        public long Size { get; set; }

        public int AffaireId { get; set; }

        public int EtapeId { get; set; }

        public int ChampsId { get; set; }

        public string LocalUri { get; set; }

        public string LocalPath { get; set; }
    }
}
