// Stand-in for the Google Play services task scheduler (Xamarin.GooglePlayServices.Gcm): GcmNetworkManager
// keeps the app's scheduled tasks by tag and runs each periodic one at the end of every period on a worker
// thread, as Play services does: it creates the task's service (a GcmTaskService declared with [Service] and an
// [IntentFilter] for ServiceActionExecuteTask), binds it to the application and calls OnCreate, OnRunTask and
// OnDestroy. A task that needs the network skips a period while the device (Plugin.Connectivity) is offline.
// DRALAVIA_TASK_PERIOD_SCALE scales every period (e.g. 0.01: 15 minutes become 9 seconds). For the host:
// ScheduledTasks lists the tasks and RunNow runs one at once, whatever the network, and gives its result.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace Android.Gms.Gcm
{
    public class TaskParams : Java.Lang.Object
    {
        public TaskParams(string tag) { Tag = tag; }

        public string Tag { get; }
    }

    /// <summary>A service that runs tasks scheduled by tag.</summary>
    public abstract class GcmTaskService : Android.App.Service
    {
        /// <summary>The action its [IntentFilter] must have for the task manager to run it.</summary>
        public const string ServiceActionExecuteTask = "com.google.android.gms.gcm.ACTION_TASK_READY";

        /// <summary>Called on a worker thread; returns GcmNetworkManager.ResultSuccess, ResultFailure or ResultReschedule.</summary>
        public abstract int OnRunTask(TaskParams @params);
    }

    public abstract class Task : Java.Lang.Object
    {
        public const int NetworkStateConnected = 0;
        public const int NetworkStateUnmetered = 1;
        public const int NetworkStateAny = 2;

        private protected Task(Java.Lang.Class service, string tag, int requiredNetwork, bool updateCurrent)
        {
            if (service == null) throw new ArgumentException("Must provide an endpoint for this task by calling SetService.");
            if (tag == null) throw new ArgumentException("Must provide a tag for this task by calling SetTag.");
            if (tag.Length > 100) throw new ArgumentException("Tag is larger than max permissible tag length (100)");
            ServiceType = service.Type;
            Tag = tag;
            RequiredNetwork = requiredNetwork;
            UpdateCurrent = updateCurrent;
        }

        public string Tag { get; }

        /// <summary>The GcmTaskService class that runs the task.</summary>
        public Type ServiceType { get; }

        public int RequiredNetwork { get; }

        public bool UpdateCurrent { get; }
    }

    public class PeriodicTask : Task
    {
        PeriodicTask(Builder b) : base(b.Service, b.Tag, b.RequiredNetwork, b.UpdateCurrent)
        {
            if (b.Period == -1) throw new ArgumentException("Must call SetPeriod(long) to establish an execution interval");
            if (b.Period <= 0) throw new ArgumentException("Period set cannot be less than or equal to 0: " + b.Period);
            Period = b.Period;
        }

        /// <summary>Seconds between two runs.</summary>
        public long Period { get; }

        public class Builder : Java.Lang.Object
        {
            internal Java.Lang.Class Service;
            internal string Tag;
            internal long Period = -1;
            internal int RequiredNetwork = NetworkStateConnected;
            internal bool UpdateCurrent;

            public Builder SetService(Java.Lang.Class gcmTaskService) { Service = gcmTaskService; return this; }
            public Builder SetTag(string tag) { Tag = tag; return this; }
            public Builder SetPeriod(long periodInSeconds) { Period = periodInSeconds; return this; }
            public Builder SetRequiredNetwork(int requiredNetworkState) { RequiredNetwork = requiredNetworkState; return this; }
            public Builder SetUpdateCurrent(bool updateCurrent) { UpdateCurrent = updateCurrent; return this; }

            public PeriodicTask Build() => new PeriodicTask(this);
        }
    }

    public class GcmNetworkManager : Java.Lang.Object
    {
        public const int ResultSuccess = 0;
        public const int ResultReschedule = 1;
        public const int ResultFailure = 2;

        static readonly object Gate = new object();
        static GcmNetworkManager _instance;

        readonly Application _app;
        readonly Dictionary<string, Scheduled> _tasks = new Dictionary<string, Scheduled>();

        GcmNetworkManager(Application app)
        {
            _app = app;
        }

        /// <summary>The process's manager. A new process (another application bound) gets a new one; the old one's tasks stop.</summary>
        public static GcmNetworkManager GetInstance(Android.Content.Context context)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            var app = ActivityThread.CurrentApplication
                      ?? throw new InvalidOperationException("No application: call ActivityThread.Start or Bind first.");
            lock (Gate)
            {
                if (_instance?._app != app)
                {
                    _instance?.StopAll();
                    _instance = new GcmNetworkManager(app);
                }
                return _instance;
            }
        }

        /// <summary>Schedules the task; one already scheduled under its tag stays unless the new one has UpdateCurrent.</summary>
        public void Schedule(Task task)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));
            var service = task.ServiceType;
            if (!typeof(GcmTaskService).IsAssignableFrom(service) || service.IsAbstract
                || service.GetCustomAttribute<ServiceAttribute>() == null
                || !service.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(GcmTaskService.ServiceActionExecuteTask)))
                throw new ArgumentException("The GcmTaskService class you provided " + service.FullName
                                            + " does not seem to support receiving " + GcmTaskService.ServiceActionExecuteTask);
            lock (_tasks)
            {
                if (_tasks.TryGetValue(task.Tag, out var current))
                {
                    if (!task.UpdateCurrent)
                        return;
                    current.Stop();
                }
                _tasks[task.Tag] = new Scheduled(this, (PeriodicTask)task);
            }
        }

        public void CancelTask(string tag, Java.Lang.Class gcmTaskService)
        {
            if (gcmTaskService == null) throw new ArgumentNullException(nameof(gcmTaskService));
            lock (_tasks)
            {
                if (tag != null && _tasks.TryGetValue(tag, out var current) && current.Task.ServiceType == gcmTaskService.Type)
                {
                    current.Stop();
                    _tasks.Remove(tag);
                }
            }
        }

        /// <summary>The tasks scheduled now.</summary>
        public IReadOnlyList<PeriodicTask> ScheduledTasks
        {
            get
            {
                lock (_tasks)
                    return _tasks.Values.Select(s => s.Task).ToArray();
            }
        }

        /// <summary>Runs the task scheduled under the tag now, on the calling thread, after a run in progress; its result.</summary>
        public int RunNow(string tag)
        {
            Scheduled scheduled;
            lock (_tasks)
            {
                if (tag == null || !_tasks.TryGetValue(tag, out scheduled))
                    throw new InvalidOperationException("No task scheduled with tag " + tag);
            }
            lock (scheduled.Running)
                return Run(scheduled.Task);
        }

        void StopAll()
        {
            lock (_tasks)
            {
                foreach (var s in _tasks.Values)
                    s.Stop();
                _tasks.Clear();
            }
        }

        int Run(Task task)
        {
            var service = (GcmTaskService)Activator.CreateInstance(task.ServiceType, true);
            service.Application = _app;
            service.OnCreate();
            try
            {
                return service.OnRunTask(new TaskParams(task.Tag));
            }
            finally
            {
                service.OnDestroy();
            }
        }

        static bool NetworkMet(int required)
        {
            var device = CrossConnectivity.Current;
            return required == Task.NetworkStateAny
                   || (device.IsConnected && (required != Task.NetworkStateUnmetered || device.ConnectionTypes.Contains(ConnectionType.WiFi)));
        }

        static TimeSpan Interval(long seconds)
        {
            var text = Environment.GetEnvironmentVariable("DRALAVIA_TASK_PERIOD_SCALE");
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var scale) || scale <= 0)
                scale = 1;
            var ms = Math.Min(Math.Max(seconds * 1000.0 * scale, 1), uint.MaxValue - 1.0);
            return TimeSpan.FromMilliseconds(ms);
        }

        sealed class Scheduled
        {
            readonly GcmNetworkManager _owner;
            readonly Timer _timer;
            bool _stopped;

            public Scheduled(GcmNetworkManager owner, PeriodicTask task)
            {
                _owner = owner;
                Task = task;
                var interval = Interval(task.Period);
                _timer = new Timer(_ => Tick(), null, interval, interval);
            }

            public PeriodicTask Task { get; }

            /// <summary>Held while the task runs: one run of a task at a time.</summary>
            public object Running { get; } = new object();

            public void Stop()
            {
                _stopped = true;
                _timer.Dispose();
            }

            void Tick()
            {
                if (_stopped || !NetworkMet(Task.RequiredNetwork) || !Monitor.TryEnter(Running))
                    return;
                try
                {
                    if (!_stopped)
                        _owner.Run(Task);
                }
                catch (Exception e)
                {
                    // On a device this kills the process; here it goes to logcat and the next period runs again.
                    Android.Util.Log.Error("GcmNetworkManager", "FATAL EXCEPTION in task " + Task.Tag + ": " + e);
                }
                finally
                {
                    Monitor.Exit(Running);
                }
            }
        }
    }
}
