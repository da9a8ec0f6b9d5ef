namespace dralaVia.Mobile.Core.Models
{
    /// <summary>
    /// A download handed to the platform and not finished yet; Id is the platform's download id.
    /// </summary>
    public interface IPendingDownload
    {
        long Id { get; }
        int? FkIdAffaire { get; }
        int? FkIdPieceJointe { get; }
        int? FkIdAffaireFile { get; }
        int? FkIdTypeDocumentSecuriteFile { get; }
        string OgedDocumentId { get; }
        RemoteFileType Type { get; }
        string Path { get; }
    }
}
