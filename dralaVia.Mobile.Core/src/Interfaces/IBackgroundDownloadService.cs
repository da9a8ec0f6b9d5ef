using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// Downloads scheduled to run in the background by the platform (the Android download
    /// manager); each one is recorded as a pending download under its id.
    /// </summary>
    public interface IBackgroundDownloadService
    {
        void AffaireFileBackgroundSchedule(IAffaireFileLocal file, string path);
        void CancelBackgroundScheduledDownload(long pendingId);
    }
}
