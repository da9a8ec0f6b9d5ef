using System;

namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// A service whose records have a file list fetched from the server; it keeps, per record,
    /// when that list was last fetched.
    /// </summary>
    public interface ISynchronizableFileService
    {
        DateTime? LastFilesSyncGet(int id);
        void LastFilesSyncSet(int id, DateTime? dt);
    }
}
