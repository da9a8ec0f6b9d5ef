/*
 * Plans, cancels and deletes downloads of project documents. For each project with file sync
 * active, it takes the files not yet downloaded and marked auto-syncable and leaves out any that
 * already have a pending download record. Each remaining file goes to the background download
 * service along with its generated storage path. The class also removes stored document and
 * attachment files per project and relays finished downloads through a static event. The injected
 * services and the path generator must be set before use.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Storage;

namespace dralaVia.Mobile.Core.Synchronization
{
    public class FileSyncManager
    {
        private readonly IFileSystem _fileSystem;

        public AffairesService AffairesService { get; set; }

        public AffaireFilesService AffaireFilesService { get; set; }

        public PieceJointeService PieceJointeService { get; set; }

        public AvenantFileService AvenantFileService { get; set; }

        public CommandeFilesService CommandeFilesService { get; set; }

        public MarquagePiquetageFilesService MarquagePiquetageFilesService { get; set; }

        public BranchementPjFilesService BranchementPjFilesService { get; set; }

        public PendingDownloadService PendingDownloadService { get; set; }

        public AffaireFileStoragePathGenerator AffaireFileStoragePathGenerator { get; set; }

        // Static: the page listening and the download receiver each resolve their own manager.
        public static event EventHandler<IAffaireFileLocal> OnAffaireDocumentDownloaded;

        public IBackgroundDownloadService DownloadService { get; set; }

        public CategoryLoggerWrapper Logger { get; set; }

        public FileSyncManager(IFileSystem fileSystem)
        {
            this._fileSystem = fileSystem;
        }

        public async Task ScheduleAllMissingAffaireDocumentDownloads(CancellationToken ctk = default)
        {
            // The list is snapshotted before any scheduling starts, and cancellation is checked
            // between projects.
            var affaires = AffairesService.AllWithFileSyncActive().ToArray();
            foreach (var aff in affaires)
            {
                if (ctk.IsCancellationRequested)
                {
                    return;
                }
                await ScheduleMissingAffaireDocumentsDownloads(aff.Id, ctk);
            }
        }

        public async Task ScheduleMissingAffaireDocumentsDownloads(int id, CancellationToken ctk = default)
        {
            // The project is loaded only for its number, which the path generator needs.
            var aff = await AffairesService.OneAsync(id, ctk);
            var missing = await DetermineMissingAffaireDocuments(id, ctk);
            if (missing == null || !missing.Any())
            {
                return;
            }
            // Scheduling runs on a worker thread. If ctk is already cancelled, the task never
            // starts and the await throws TaskCanceledException; a later cancel just stops the
            // loop quietly.
            await Task.Run(() =>
            {
                foreach (var m in missing)
                {
                    if (ctk.IsCancellationRequested)
                    {
                        return;
                    }
                    // Use the background service
                    DownloadService.AffaireFileBackgroundSchedule(m, AffaireFileStoragePathGenerator.GenerateAffaireFilePath(aff.NumAffaire, m));
                }
            }, ctk);
        }

        public async Task<IAffaireFileLocal[]> DetermineMissingAffaireDocuments(int id, CancellationToken ctk = default)
        {
            IAffaireFileLocal[] files = (await AffaireFilesService.AffaireAsync(id, ctk)).ToArray();
            // Holds the files that are not yet downloaded and are marked auto-syncable.
            IAffaireFileLocal[] actualDownloaded = files.Where(b => !b.IsDownloaded() && b.IsAutoSyncable()).ToArray();
            int[] pending = PendingDownloadService.AllByIdAffaire(id).Where(b => b.FkIdAffaireFile.HasValue).Select(b => b.FkIdAffaireFile.Value).ToArray();
            // Drops files that already have a pending download: candidates 1, 2 and 3 with a
            // pending record for file 2 give 1 and 3.
            return actualDownloaded.Where(b => !pending.Contains(b.Id)).ToArray();
        }

        public async Task CancelAllPendingDownloads(int id, CancellationToken ctk = default)
        {
            // Collects pending-record ids, not file ids, and only for records tied to a project
            // file.
            var allPending = PendingDownloadService.AllByIdAffaire(id).Where(b => b.FkIdAffaireFile.HasValue).Select(b => b.Id).ToArray();
            await Task.Run(() =>
            {
                foreach (var item in allPending)
                {
                    if (ctk.IsCancellationRequested)
                    {
                        return;
                    }
                    DownloadService.CancelBackgroundScheduledDownload(item);
                }
            }, ctk);
        }

        /// <summary>
        /// The documents group covers project files, orders and amendments; attachments are removed
        /// by DeleteAllAffairePieceJointes.
        /// </summary>
        public async Task DeleteAllAffaireDocuments(int id, CancellationToken ctk = default)
        {
            await AffaireFilesService.DeleteAll(id, _fileSystem, ctk);
            await CommandeFilesService.DeleteAll(id, _fileSystem, ctk);
            await AvenantFileService.DeleteAll(id, _fileSystem, ctk);
        }

        public async Task DeleteAllAffairePieceJointes(int id, CancellationToken ctk = default)
        {
            await PieceJointeService.DeleteAll(id, _fileSystem, ctk);
            await BranchementPjFilesService.DeleteAll(id, _fileSystem, ctk);
            await MarquagePiquetageFilesService.DeleteAll(id, _fileSystem, ctk);
        }

        public void TriggerOnAffaireFileDownloaded(IAffaireFileLocal e)
        {
            // Raises the static event with this manager as sender, so any subscriber hears
            // downloads reported through any instance.
            OnAffaireDocumentDownloaded?.Invoke(this, e);
        }
    }
}
