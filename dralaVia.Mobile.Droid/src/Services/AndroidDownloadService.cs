using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Droid.App;

namespace dralaVia.Mobile.Droid.Services
{
    /// <summary>
    /// Downloads the remote files with the system DownloadManager. Every download is recorded as a
    /// pending download under the DownloadManager's id, so DownloadBroadcastListener can store the
    /// file once it is there; the awaited downloads end when that listener notifies this service.
    /// </summary>
    public class AndroidDownloadService : IDownloadService, IBackgroundDownloadService
    {
        private readonly Context _context;
        private readonly IWebServiceDownload _webServiceDownload;
        private readonly IApiUserProvider _apiUserProvider;
        private readonly PendingDownloadService _pendingDownloadService;

        /// <summary>
        /// The downloads someone awaits, by DownloadManager id.
        /// </summary>
        private readonly ConcurrentDictionary<long, TaskCompletionSource<bool>> _awaited =
            new ConcurrentDictionary<long, TaskCompletionSource<bool>>();

        public AndroidDownloadService(Context context,
            IWebServiceDownload webServiceDownload,
            IApiUserProvider apiUserProvider,
            PendingDownloadService pendingDownloadService)
        {
            _context = context;
            _webServiceDownload = webServiceDownload;
            _apiUserProvider = apiUserProvider;
            _pendingDownloadService = pendingDownloadService;
        }

        public CategoryLoggerWrapper Logger { get; set; }

        /// <summary>
        /// Held from queuing a background download to writing its pending record; the completion
        /// broadcast reads the record under it, so a quick download's record is there.
        /// </summary>
        public readonly object Scheduling = new object();

        private DownloadManager DownloadManager =>
            _context.GetSystemService(Context.DownloadService).JavaCast<DownloadManager>();

        public Task GetAffaireFileAsync(IAffaireFile file, string path, CancellationToken cancellationToken)
        {
            var id = Enqueue(_webServiceDownload.GenerateAffaireFileDownloadUri(file.Id), path);
            var done = WaitAsync(id, cancellationToken);
            _pendingDownloadService.AddAffaireFileDownload(id, file.AffaireId, file.Id, path);
            return done;
        }

        public Task GetPieceJointeAsync(string path, int id, string name, CancellationToken cancellationToken)
        {
            var downloadId = Enqueue(_webServiceDownload.GeneratePieceJointeDownloadUri(id), path, name);
            var done = WaitAsync(downloadId, cancellationToken);
            _pendingDownloadService.AddPieceJointeDownload(downloadId, id, path);
            return done;
        }

        public Task GetBranchementPieceJointeAsync(OgedPieceJointePpOsrApi pieceJointe, int affaireId, string path,
            CancellationToken cancellationToken)
        {
            var id = Enqueue(_webServiceDownload.GenerateBranchementPjFileDownloadUri(pieceJointe.Id, pieceJointe.TypeCodeDoc, affaireId),
                path, pieceJointe.Name);
            var done = WaitAsync(id, cancellationToken);
            _pendingDownloadService.AddBranchementPieceJointeDownload(id, pieceJointe.Id, path);
            return done;
        }

        public Task GetCoordinationSecuriteFileAsync(ICoordinationSecuriteFileLocal file, string path,
            CancellationToken cancellationToken)
        {
            var id = Enqueue(_webServiceDownload.GenerateCoordinationSecuriteFileDownloadUri(file.IdDocument, file.TypeFileEnum),
                path, file.Name);
            var done = WaitAsync(id, cancellationToken);
            _pendingDownloadService.AddCoordinationSecuriteFileDownload(id, file.IdAffaire, file.IdDocument, path);
            return done;
        }

        /// <summary>
        /// Queued without waiting: DownloadBroadcastListener stores the file when it is there.
        /// </summary>
        public void AffaireFileBackgroundSchedule(IAffaireFileLocal file, string path)
        {
            long id;
            lock (Scheduling)
            {
                id = Enqueue(_webServiceDownload.GenerateAffaireFileDownloadUri(file.Id), path);
                _pendingDownloadService.AddAffaireFileDownload(id, file.AffaireId, file.Id, path);
            }
            Logger?.Debug($"Affaire file {file.Id} scheduled as download {id}");
        }

        /// <summary>
        /// A removed download sends no completion broadcast, so its pending record goes here.
        /// </summary>
        public void CancelBackgroundScheduledDownload(long pendingId)
        {
            DownloadManager.Remove(pendingId);
            _pendingDownloadService.DeleteById(pendingId);
            _awaited.TryRemove(pendingId, out var waiting);
            waiting?.TrySetCanceled();
        }

        public void NotifyDownloadCompleted(long id, AndroidDownloadResult result)
        {
            Logger?.Debug($"Download {id} completed: {result.Title}");
            if (_awaited.TryRemove(id, out var waiting))
                waiting.TrySetResult(true);
        }

        public void NotifyDownloadFailed(long id, AndroidDownloadResult result)
        {
            Logger?.Warning($"Download {id} failed: {result.Title}, reason {result.RawReason}");
            if (_awaited.TryRemove(id, out var waiting))
                waiting.TrySetException(new DownloadFailedException());
        }

        /// <summary>
        /// The request carries the user's token as the web service calls do, and writes to path.
        /// </summary>
        private long Enqueue(string uri, string path, string title = null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // DownloadManager does not replace a file left by an earlier download.
            if (File.Exists(path))
                File.Delete(path);

            var request = new DownloadManager.Request(Android.Net.Uri.Parse(uri))
                .SetTitle(title ?? Path.GetFileName(path))
                .SetDestinationUri(Android.Net.Uri.FromFile(new Java.IO.File(path)))
                .SetNotificationVisibility(DownloadVisibility.VisibleNotifyCompleted);

            var token = _apiUserProvider.ApiToken;
            if (!string.IsNullOrEmpty(token))
                request.AddRequestHeader("Authorization", "Bearer " + token);

            var id = DownloadManager.Enqueue(request);
            Logger?.Debug($"Download {id} queued: {uri}");
            return id;
        }

        /// <summary>
        /// Registered right after the download is queued, before its pending record, so the
        /// completion can't be missed. Cancelling removes the download and its pending record.
        /// </summary>
        private Task WaitAsync(long id, CancellationToken cancellationToken)
        {
            var waiting = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _awaited[id] = waiting;
            if (cancellationToken.CanBeCanceled)
            {
                var registration = cancellationToken.Register(() => CancelBackgroundScheduledDownload(id));
                waiting.Task.ContinueWith(_ => registration.Dispose(), TaskScheduler.Default);
            }
            return waiting.Task;
        }
    }
}
