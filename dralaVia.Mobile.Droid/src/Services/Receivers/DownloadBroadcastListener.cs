/*
 * Reacts to Android download-complete broadcasts by matching the finished download id to a stored
 * pending download and reading its final status from the system DownloadManager. On success the
 * download service is notified, and the file's local path and size are written through the service
 * for its file type. On failure only the failure notification is sent. The pending record is
 * deleted in both cases, while any other status leaves it in place. Services are resolved from the
 * lifetime scope handed in for each broadcast.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Autofac;
using dralaVia.Mobile.Core.Models;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Droid.App;

namespace dralaVia.Mobile.Droid.Services.Receivers
{
    [BroadcastReceiver]
    [IntentFilter(new []{DownloadManager.ActionDownloadComplete})]
    public class DownloadBroadcastListener : ScopedBroadcastReceiver
    {
        public DownloadBroadcastListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DownloadBroadcastListener()
        {
        }

        protected override void HandleIntent(ILifetimeScope scope, Context context, Intent intent)
        {
            // long.MinValue marks an intent without a download id, and such broadcasts are
            // ignored.
            var id = intent.GetLongExtra(DownloadManager.ExtraDownloadId, long.MinValue);
            if (id != long.MinValue)
            {
                OnDownloadCompleted(scope, id);
            }
        }

        private void OnDownloadCompleted(ILifetimeScope scope, long id)
        {
            var pendingDownloadService = scope.Resolve<PendingDownloadService>();
            var svc = scope.Resolve<AndroidDownloadService>();

            IPendingDownload pendingDownload;
            // The lookup is taken under the lock object the download service exposes as
            // Scheduling, so it does not interleave with other code that locks on it.
            lock (svc.Scheduling)
                pendingDownload = pendingDownloadService.OneById(id);
            // Ids with no pending record are ignored, so nothing is written for them.
            if (pendingDownload == null)
                return;
            
            var downloadManager = scope.Resolve<DownloadManager>();

            AndroidDownloadResult status;
            using (var ddQuery = new DownloadManager.Query().SetFilterById(id))
            using (var cursor = downloadManager.InvokeQuery(ddQuery))
            {
                var results = AndroidDownloadResult.FromCursor(cursor);
                // The query filters on a single id, so only the first row is used. With no row,
                // status stays null and neither case below matches.
                status = results.FirstOrDefault();

                cursor.Close();
            }

            switch (status?.Status)
            {
                case DownloadStatus.Successful:
                    svc.NotifyDownloadCompleted(id, status);
                    switch (pendingDownload.Type)
                    {
                        case RemoteFileType.PieceJointe:
                            var pieceJointeId = pendingDownload.FkIdPieceJointe.Value;
                            var pieceJointeService = scope.Resolve<PieceJointeService>();

                            pieceJointeService.LocalPathSet(pieceJointeId, pendingDownload.Path);
                            pieceJointeService.SizeSet(pieceJointeId, GetFileSizeSafe(pendingDownload.Path));
                            break;
                        case RemoteFileType.Affaire:
                            var affaireFileService = scope.Resolve<Core.Services.Files.AffaireFilesService>();
                            var affaireFileId = pendingDownload.FkIdAffaireFile.Value;

                            var affaireFile = affaireFileService.LocalPathSet(affaireFileId, pendingDownload.Path);
                            affaireFileService.SizeSet(affaireFileId, GetFileSizeSafe(pendingDownload.Path));
                            // The sync manager is told only when LocalPathSet returns the updated
                            // file.
                            if (affaireFile != null)
                            {
                                scope.Resolve<Core.Synchronization.FileSyncManager>().TriggerOnAffaireFileDownloaded(affaireFile);
                            }
                            break;
                        case RemoteFileType.BranchementPieceJointe:
                            var branchementPjFilesService = scope.Resolve<Core.Services.Files.BranchementPjFilesService>();
                            var ogedDocumentId = pendingDownload.OgedDocumentId;
                            
                            branchementPjFilesService.SizeSet(ogedDocumentId, GetFileSizeSafe(pendingDownload.Path));
                            branchementPjFilesService.SetLocalPath(ogedDocumentId, pendingDownload.Path);
                            break;
                    }

                    pendingDownloadService.DeleteById(id);
                    break;
                case DownloadStatus.Failed:
                    svc.NotifyDownloadFailed(id, status);

                    pendingDownloadService.DeleteById(id);
                    break;
            }
        }

        // Turns this receiver's component on or off in the package manager. DontKillApp keeps the
        // app process running when the state changes.
        public void SetEnabled(Context ctx, bool enabled)
        {
            var pm = ctx.PackageManager;
            var component = new ComponentName(ctx, Java.Lang.Class.FromType(typeof(DownloadBroadcastListener)));
            pm.SetComponentEnabledSetting(component, enabled ? ComponentEnabledState.Enabled : ComponentEnabledState.Disabled, ComponentEnableOption.DontKillApp);
        }

        // Returns 0 instead of throwing when the file is missing or unreadable, so a bad path does
        // not stop the completion handling.
        private static long GetFileSizeSafe(string path)
        {
            try
            {
                return new System.IO.FileInfo(path).Length;
            }
            catch (System.Exception)
            {
            }
            return 0;
        }
    }
}
