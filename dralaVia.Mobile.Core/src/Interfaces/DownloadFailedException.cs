using System;

namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// Raised by a download service when the platform reports the download as failed.
    /// </summary>
    public class DownloadFailedException : Exception
    {
    }
}
