using System;
using Android.App;
using Android.Gms.Gcm;
using Autofac;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Droid.App;

namespace dralaVia.Mobile.Droid.Services
{
    /// <summary>
    /// Runs the background synchronisation that ServiceManager schedules.
    /// </summary>
    [Service(Exported = true, Permission = "com.google.android.gms.permission.BIND_NETWORK_TASK_SERVICE")]
    [IntentFilter(new[] { GcmTaskService.ServiceActionExecuteTask })]
    public class SyncTaskService : ScopedGcmTaskService
    {
        /// <summary>
        /// Called on a worker thread, which may wait for the synchronisation.
        /// </summary>
        public override int OnRunTask(TaskParams @params)
        {
            try
            {
                Scope.Resolve<IDataSyncManagerBase>().DefaultSynchronization().GetAwaiter().GetResult();
                // Then the documents of the affaires kept in sync, as "Synchroniser maintenant" does.
                Scope.Resolve<FileSyncManager>().ScheduleAllMissingAffaireDocumentDownloads().GetAwaiter().GetResult();
                return GcmNetworkManager.ResultSuccess;
            }
            catch (Exception)
            {
                // Offline or a server error: the next period tries again.
                return GcmNetworkManager.ResultFailure;
            }
        }
    }
}
