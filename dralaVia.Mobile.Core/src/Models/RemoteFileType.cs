namespace dralaVia.Mobile.Core.Models
{
    /// <summary>
    /// Kind of remote file a pending download fetches; it tells which keys of the pending row are
    /// filled.
    /// </summary>
    public enum RemoteFileType
    {
        PieceJointe,
        Affaire,
        BranchementPieceJointe,
        CoordinationSecurite
    }
}
