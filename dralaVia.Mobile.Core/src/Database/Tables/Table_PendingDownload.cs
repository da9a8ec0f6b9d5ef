/*
 * Records a file still to be fetched remotely: its long Id, its Path, its RemoteFileType and
 * optional links to related records. The two richer constructors first call the basic one. The
 * int-id overload uses the type to decide which FkId columns receive the ids.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Models;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("PendingDownload")]
    public class Table_PendingDownload : IPendingDownload
    {
        public Table_PendingDownload() { }
        public Table_PendingDownload(long id, string path, RemoteFileType type)
        {
            Id = id;
            Path = path;
            Type = type;
        }
        public Table_PendingDownload(long id, string path, RemoteFileType type, string docId)
            : this(id, path, type)
        {
            // Only OgedDocumentId is added here; every FkId column stays null.
            OgedDocumentId = docId;
        }
        public Table_PendingDownload(long id, string path, RemoteFileType type, int? id1, int? id2 = null)
            : this(id, path, type)
        {
            // For example, Affaire with 12 and 7 sets FkIdAffaire to 12 and FkIdAffaireFile to 7.
            // PieceJointe with 12 sets only FkIdPieceJointe and ignores id2.
            switch (type)
            {
                case RemoteFileType.Affaire:
                    FkIdAffaire = id1;
                    FkIdAffaireFile = id2;
                    break;
                case RemoteFileType.BranchementPieceJointe:
                    // Both ids are ignored for this type, so every FkId column stays null.
                    break;
                case RemoteFileType.CoordinationSecurite:
                    FkIdAffaire = id1;
                    FkIdTypeDocumentSecuriteFile = id2;
                    break;
                case RemoteFileType.PieceJointe:
                    FkIdPieceJointe = id1;
                    break;
                default:
                    // A RemoteFileType member with no case here throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long Id { get; set; }
        public int? FkIdAffaire { get; set; }
        public int? FkIdPieceJointe { get; set; }
        public int? FkIdAffaireFile { get; set; }
        public int? FkIdTypeDocumentSecuriteFile { get; set; }
        public string OgedDocumentId { get; set; }
        public RemoteFileType Type { get; set; }
        public string Path { get; set; }
    }
}
