// Stand-in for the Android platform (Mono.Android): Android.OS (Environment, Bundle, the main Looper),
// Android.Util (Log, DisplayMetrics), Android.Content.Res.Resources, Android.Manifest and Android.Resource.
// The device's storage is a folder on this machine: $DRALAVIA_DEVICE_DIR, or "dralavia-device" in the temp
// folder. The main thread is the thread the host binds with Looper.PrepareMainLooper and pumps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDownloads = "Download";

        /// <summary>Root of the device: $DRALAVIA_DEVICE_DIR, or a folder in the temp folder.</summary>
        internal static string DeviceDirectory
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("DRALAVIA_DEVICE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "dralavia-device");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Path.Combine(DeviceDirectory, "sdcard"));

        /// <summary>The shared folder of the given type (e.g. Download), created like on a device where it always exists.</summary>
        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            var path = Path.Combine(ExternalStorageDirectory.Path, type ?? "");
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    /// <summary>Saved instance state; the host starts activities without one (null), as after a cold start.</summary>
    public sealed class Bundle : Java.Lang.Object
    {
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager() { }
    }

    /// <summary>
    /// The main thread's message queue. The host binds it to its thread (PrepareMainLooper) and pumps it
    /// (RunPending / RunUntil / RunUntilIdle); everything posted to the UI thread (Forms' BeginInvokeOnMainThread,
    /// awaits resumed on the UI thread, activity launches, broadcasts) runs there, in order.
    /// </summary>
    public sealed class Looper
    {
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly SemaphoreSlim _posted = new SemaphoreSlim(0);
        readonly object _lock = new object();

        Looper() { }

        public static Looper MainLooper { get; } = new Looper();

        public Thread Thread { get; private set; }

        public bool IsCurrentThread => Thread == System.Threading.Thread.CurrentThread;

        public static Looper MyLooper() => MainLooper.IsCurrentThread ? MainLooper : null;

        /// <summary>Makes the calling thread the main (UI) thread and installs its SynchronizationContext.</summary>
        public static void PrepareMainLooper()
        {
            MainLooper.Thread = System.Threading.Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        public void Post(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            lock (_lock)
                _queue.Enqueue(action);
            _posted.Release();
        }

        /// <summary>Runs everything queued, including what those actions queue, until the queue is empty.</summary>
        public int RunPending()
        {
            if (!IsCurrentThread)
                throw new InvalidOperationException("The main looper can only be pumped from the main thread.");
            int count = 0;
            while (true)
            {
                Action next;
                lock (_lock)
                {
                    if (_queue.Count == 0)
                        return count;
                    next = _queue.Dequeue();
                }
                _posted.Wait(0);
                count++;
                next();
            }
        }

        /// <summary>Pumps, waiting for posts from other threads, until done() holds or the timeout passes.</summary>
        public bool RunUntil(Func<bool> done, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                RunPending();
                if (done())
                    return true;
                var left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return false;
                _posted.Wait(left);
            }
        }

        /// <summary>Pumps until nothing has been posted for <paramref name="quiet"/> (or <paramref name="max"/> has passed).</summary>
        public void RunUntilIdle(TimeSpan quiet, TimeSpan max)
        {
            var end = DateTime.UtcNow + max;
            do
            {
                RunPending();
            } while (DateTime.UtcNow < end && _posted.Wait(quiet));
            RunPending();
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper _looper;

            public LooperSynchronizationContext(Looper looper)
            {
                _looper = looper;
            }

            public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (_looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                using var done = new ManualResetEventSlim();
                Exception error = null;
                _looper.Post(() =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
                if (error != null)
                    throw error;
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

namespace Android.OS.Storage
{
    public sealed class StorageManager : Java.Lang.Object
    {
        internal StorageManager() { }
    }
}

namespace Android.Accounts
{
    public sealed class AccountManager : Java.Lang.Object
    {
        internal AccountManager() { }
    }
}

namespace Android.Net
{
    public sealed class ConnectivityManager : Java.Lang.Object
    {
        internal ConnectivityManager() { }
    }
}

namespace Android.Util
{
    /// <summary>Logcat: lines go to logcat.txt in the device folder.</summary>
    public static class Log
    {
        static readonly object Lock = new object();

        static int Write(char level, string tag, string msg)
        {
            var line = $"{DateTime.Now:MM-dd HH:mm:ss.fff} {level}/{tag}: {msg}{System.Environment.NewLine}";
            lock (Lock)
                File.AppendAllText(Path.Combine(Android.OS.Environment.DeviceDirectory, "logcat.txt"), line);
            return line.Length;
        }

        public static int Verbose(string tag, string msg) => Write('V', tag, msg);
        public static int Debug(string tag, string msg) => Write('D', tag, msg);
        public static int Info(string tag, string msg) => Write('I', tag, msg);
        public static int Warn(string tag, string msg) => Write('W', tag, msg);
        public static int Error(string tag, string msg) => Write('E', tag, msg);
        public static int Wtf(string tag, string msg) => Write('A', tag, msg);
    }

    /// <summary>A 1080 x 2280 px phone at density 2.75 (440 dpi).</summary>
    public sealed class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; internal set; } = 2.75f;
        public int WidthPixels { get; internal set; } = 1080;
        public int HeightPixels { get; internal set; } = 2280;
    }
}

namespace Android.Content.Res
{
    public sealed class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new Resources();

        Resources() { }

        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
        }
    }
}
