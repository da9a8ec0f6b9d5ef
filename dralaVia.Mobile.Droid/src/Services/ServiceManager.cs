using Android.Gms.Gcm;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;

namespace dralaVia.Mobile.Droid.Services
{
    /// <summary>
    /// Schedules the background synchronisation (SyncTaskService) while a user is signed in, every
    /// Settings.SyncFrequency minutes, through the Play services task manager; a sign-out or a
    /// frequency of 0 ("Jamais") stops it. The sign-in at each start schedules it again, and the
    /// parameters page tells it of a frequency changed.
    /// </summary>
    public class ServiceManager : IApiUserChangedListener
    {
        public const string SyncTaskTag = "belvarix-sync";

        public void OnUserChanged(IApplicationUser newUser)
        {
            var taskManager = GcmNetworkManager.GetInstance(Android.App.Application.Context);
            var frequency = Settings.Current.SyncFrequency;

            if (newUser == null || frequency <= 0)
            {
                taskManager.CancelTask(SyncTaskTag, Java.Lang.Class.FromType(typeof(SyncTaskService)));
                return;
            }

            var task = new PeriodicTask.Builder()
                .SetService(Java.Lang.Class.FromType(typeof(SyncTaskService)))
                .SetTag(SyncTaskTag)
                .SetPeriod(frequency * 60L)
                .SetRequiredNetwork(Task.NetworkStateConnected)
                // Replaces the task scheduled for the previous sign-in.
                .SetUpdateCurrent(true)
                .Build();
            taskManager.Schedule(task);
        }
    }
}
