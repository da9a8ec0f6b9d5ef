namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// Records where a downloaded file was put and its size; a file is known by its number id or,
    /// for documents with a text id, by idStr.
    /// </summary>
    public interface ISetFileInfo
    {
        void SizeSet(int id, string idStr, long size);
        void SetLocalPath(int id, string idStr, string path);
    }
}
