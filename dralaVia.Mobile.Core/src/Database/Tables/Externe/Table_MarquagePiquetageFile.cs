using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables.Externe
{
    /// <summary>
    /// File of a marking-staking: a server file (its server id) or a file taken on the device and
    /// not sent yet (a negative local id, SyncStatus TempFile). LocalPath is set once the file is
    /// on the device.
    /// </summary>
    [Table(TableName)]
    public class Table_MarquagePiquetageFile : IMarquagePiquetageFileLocal, ISynchronizable
    {
        public const string TableName = "MarquagePiquetageFile";

        public Table_MarquagePiquetageFile() { }

        public Table_MarquagePiquetageFile(IMarquagePiquetageFile other)
        {
            Id = other.Id;
            Name = other.Name;
            Size = other.Size;
            AffaireId = other.AffaireId;
            EtapeId = other.EtapeId;
            ChampsId = other.ChampsId;
            FkIdMarquagePiquetage = other.FkIdMarquagePiquetage;
        }

        /// <summary>
        /// A file of the device attached to the marking-staking, under the given local id.
        /// </summary>
        public Table_MarquagePiquetageFile(IMarquagePiquetage model, IUploadPieceJointe file, int id, long length)
        {
            Id = id;
            Name = file.Filename;
            Size = length;
            AffaireId = model.FkIdAffaire;
            EtapeId = model.FkIdAffaireEtape;
            FkIdMarquagePiquetage = model.Id;
            LocalPath = file.Path;
            LocalUri = file.LocalUri;
        }

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Name { get; set; }
        public long Size { get; set; }
        public int AffaireId { get; set; }
        public int EtapeId { get; set; }
        public int ChampsId { get; set; }
        public int FkIdMarquagePiquetage { get; set; }
        public string LocalUri { get; set; }
        public string LocalPath { get; set; }
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }
}
