// Stand-in for the Android platform (Mono.Android): what the OS does for the app's process. It creates the
// [Application] class, launches activities (explicit ones by type, implicit ones through the manifest's
// [IntentFilter]s), drives their lifecycle and back stack, and delivers broadcasts to registered and
// manifest receivers. The app's own assembly is its manifest. Launches and broadcasts are posted to the
// main Looper, as on Android, so the host pumps Looper.MainLooper to let them happen. The AndroidManifest.xml
// shipped beside the app's assembly (or in its Properties folder) gives the package name and the permissions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public static class ActivityThread
    {
        enum State { Created, Started, Resumed, Paused, Stopped, Destroyed }

        static readonly List<Activity> Stack = new List<Activity>();
        static readonly Dictionary<Activity, State> States = new Dictionary<Activity, State>();
        static readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> Receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>();
        static readonly List<Intent> External = new List<Intent>();
        static Type[] _manifestTypes = Array.Empty<Type>();
        static HashSet<string> _permissions;

        public static Application CurrentApplication { get; private set; }

        /// <summary>The package name: the [Application] Name without its class part, unless set.</summary>
        public static string PackageName { get; set; }

        /// <summary>URI schemes that the phone's own apps open (browser, viewers, dialer, maps, mail, store).</summary>
        static readonly string[] PhoneSchemes = { "http", "https", "content", "file", "tel", "geo", "mailto", "google.navigation", "market" };

        /// <summary>URI schemes that other apps on this device open: the phone's own, and at process start those of
        /// the apps installed besides, listed by DRALAVIA_APPS (comma-separated schemes, e.g. "waze,erc").</summary>
        public static ISet<string> ExternalSchemes { get; } = new HashSet<string>(PhoneSchemes, StringComparer.OrdinalIgnoreCase);

        /// <summary>Intents that went to another app of the device, oldest first.</summary>
        public static IReadOnlyList<Intent> ExternalIntents
        {
            get
            {
                lock (External)
                    return External.ToArray();
            }
        }

        /// <summary>The folder of the app's assembly, where its Resources and manifest are shipped.</summary>
        public static string AppDirectory { get; private set; } = AppContext.BaseDirectory;

        /// <summary>The app's activities, bottom of the back stack first.</summary>
        public static IReadOnlyList<Activity> Activities => Stack;

        public static Activity Top => Stack.Count == 0 ? null : Stack[Stack.Count - 1];

        /// <summary>
        /// Process start: makes the calling thread the main thread, creates the assembly's [Application] class,
        /// runs its OnCreate and launches the MainLauncher activity (pump Looper.MainLooper to see it start).
        /// </summary>
        public static Application Start(Assembly appAssembly)
        {
            var appType = TypesOf(appAssembly).FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract
                                                                  && t.GetCustomAttribute<ApplicationAttribute>() != null)
                          ?? typeof(Application);
            var app = Bind((Application)Activator.CreateInstance(appType, true), appAssembly);
            var launcher = _manifestTypes.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                           ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + appAssembly.GetName().Name);
            StartActivity(new Intent(app, launcher).AddCategory(Intent.CategoryLauncher));
            return app;
        }

        /// <summary>Binds an already created application (and the calling thread as main thread), then runs its OnCreate.</summary>
        public static Application Bind(Application app, Assembly manifest = null)
        {
            Looper.PrepareMainLooper();
            Stack.Clear();
            States.Clear();
            Receivers.Clear();
            External.Clear();
            Services.Clear();
            ExternalSchemes.Clear();
            ExternalSchemes.UnionWith(PhoneSchemes.Concat((System.Environment.GetEnvironmentVariable("DRALAVIA_APPS") ?? "")
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)));
            CurrentApplication = app ?? throw new ArgumentNullException(nameof(app));
            manifest ??= app.GetType().Assembly;
            _manifestTypes = TypesOf(manifest);
            if (!string.IsNullOrEmpty(manifest.Location))
                AppDirectory = Path.GetDirectoryName(manifest.Location);
            var file = new[] { "AndroidManifest.xml", Path.Combine("Properties", "AndroidManifest.xml") }
                .Select(f => Path.Combine(AppDirectory, f)).FirstOrDefault(File.Exists);
            var xml = file == null ? null : XElement.Load(file);
            XNamespace android = "http://schemas.android.com/apk/res/android";
            _permissions = xml?.Elements("uses-permission").Select(p => (string)p.Attribute(android + "name")).ToHashSet();
            var name = app.GetType().GetCustomAttribute<ApplicationAttribute>()?.Name;
            PackageName = (string)xml?.Attribute("package")
                          ?? (name != null && name.LastIndexOf('.') > 0
                              ? name.Substring(0, name.LastIndexOf('.'))
                              : manifest.GetName().Name.ToLowerInvariant());
            app.OnCreate();
            return app;
        }

        /// <summary>Starts the activity the intent names or resolves to; throws ActivityNotFoundException when nothing handles it.</summary>
        public static void StartActivity(Intent intent)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            if (CurrentApplication == null) throw new InvalidOperationException("No application: call ActivityThread.Start or Bind first.");
            var type = intent.Component?.Class?.Type ?? Resolve(intent);
            if (type == null)
            {
                if (!IsExternal(intent))
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                lock (External)
                    External.Add(intent);
                return;
            }
            if (!typeof(Activity).IsAssignableFrom(type))
                throw new ActivityNotFoundException("Not an activity: " + type.FullName);
            Looper.MainLooper.Post(() => Launch(type, intent));
        }

        /// <summary>The Back key: goes to the activity on top.</summary>
        public static void Back() => Top?.OnBackPressed();

        /// <summary>Finishes every activity (the app closes).</summary>
        public static void FinishAll()
        {
            foreach (var a in Stack.ToArray())
                a.Finish();
        }

        /// <summary>The component that would handle the intent: an activity of the app, another app's, or null.</summary>
        internal static ComponentName ResolveActivity(Intent intent)
        {
            if (intent.Component != null)
                return intent.Component;
            var type = Resolve(intent);
            if (type != null)
                return new ComponentName(CurrentApplication, Java.Lang.Class.FromType(type));
            return IsExternal(intent) ? new ComponentName(intent.Data.Scheme, intent.Action) : null;
        }

        static bool IsExternal(Intent intent) => intent.Data?.Scheme != null && ExternalSchemes.Contains(intent.Data.Scheme);

        /// <summary>Permissions the manifest declares are granted (all of them when no manifest is shipped).</summary>
        internal static bool IsGranted(string permission) => _permissions?.Contains(permission) ?? true;

        /// <summary>The name of the app's Resource.KIND constant with that value (e.g. a layout's name), or null.</summary>
        internal static string AppResourceName(string kind, int value) =>
            ResourceClass(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(int) && (int)f.GetRawConstantValue() == value)?.Name;

        /// <summary>The value of the app's Resource.KIND.NAME constant, or -1 (no id).</summary>
        internal static int AppResourceId(string kind, string name) =>
            ResourceClass(kind)?.GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as int? ?? -1;

        static Type ResourceClass(string kind) =>
            _manifestTypes.FirstOrDefault(t => t.Name == kind && t.DeclaringType?.Name == "Resource" && t.DeclaringType.DeclaringType == null);

        static Type Resolve(Intent intent)
        {
            var scheme = intent.Data?.Scheme;
            foreach (var t in _manifestTypes.Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract))
            foreach (var f in t.GetCustomAttributes<IntentFilterAttribute>())
            {
                if (!f.Actions.Contains(intent.Action))
                    continue;
                var categories = f.Categories ?? Array.Empty<string>();
                if (!categories.Contains(Intent.CategoryDefault) || intent.Categories.Any(c => !categories.Contains(c)))
                    continue;
                if ((f.DataScheme == null) != (scheme == null))
                    continue;
                if (scheme != null && (!string.Equals(f.DataScheme, scheme, StringComparison.OrdinalIgnoreCase)
                                       || (f.DataHost != null && !string.Equals(f.DataHost, intent.Data.Host, StringComparison.OrdinalIgnoreCase))
                                       || (f.DataPathPrefix != null && !(intent.Data.Path ?? "").StartsWith(f.DataPathPrefix))))
                    continue;
                return t;
            }
            return null;
        }

        static void Launch(Type type, Intent intent)
        {
            var top = Top;
            var attr = type.GetCustomAttribute<ActivityAttribute>();
            if (attr?.LaunchMode == LaunchMode.SingleTop && top != null && top.GetType() == type && !top.IsFinishing)
            {
                MoveTo(top, State.Paused);
                top.PerformNewIntent(intent);
                MoveTo(top, State.Resumed);
                return;
            }

            var activity = (Activity)Activator.CreateInstance(type, true);
            activity.Application = CurrentApplication;
            activity.Intent = intent;
            if (top != null)
                MoveTo(top, State.Paused);
            Stack.Add(activity);
            States[activity] = State.Created;
            activity.PerformCreate(null);
            CurrentApplication.Dispatch(c => c.OnActivityCreated(activity, null));
            if (!activity.IsFinishing)
                MoveTo(activity, State.Resumed);
            if (top != null && !top.IsDestroyed)
            {
                MoveTo(top, State.Stopped);
                if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    top.Finish();
            }
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing)
                return;
            activity.IsFinishing = true;
            Looper.MainLooper.Post(() =>
            {
                if (!States.ContainsKey(activity))
                    return;
                var wasTop = Top == activity;
                MoveTo(activity, State.Destroyed);
                Stack.Remove(activity);
                States.Remove(activity);
                if (wasTop && Top != null && !Top.IsFinishing)
                    MoveTo(Top, State.Resumed);
            });
        }

        /// <summary>Walks the activity through the lifecycle steps up to the target state, with the callbacks.</summary>
        static void MoveTo(Activity a, State target)
        {
            var app = CurrentApplication;
            while (States.TryGetValue(a, out var s) && s != target)
            {
                switch (s)
                {
                    case State.Created:
                        if (target == State.Destroyed) goto destroy;
                        a.PerformStart();
                        app.Dispatch(c => c.OnActivityStarted(a));
                        States[a] = State.Started;
                        break;
                    case State.Started:
                        if (target == State.Stopped || target == State.Destroyed)
                        {
                            a.PerformStop();
                            app.Dispatch(c => c.OnActivityStopped(a));
                            States[a] = State.Stopped;
                            break;
                        }
                        a.PerformResume();
                        app.Dispatch(c => c.OnActivityResumed(a));
                        States[a] = State.Resumed;
                        break;
                    case State.Resumed:
                        a.PerformPause();
                        app.Dispatch(c => c.OnActivityPaused(a));
                        States[a] = State.Paused;
                        break;
                    case State.Paused:
                        if (target == State.Resumed)
                        {
                            a.PerformResume();
                            app.Dispatch(c => c.OnActivityResumed(a));
                            States[a] = State.Resumed;
                            break;
                        }
                        a.PerformStop();
                        app.Dispatch(c => c.OnActivityStopped(a));
                        States[a] = State.Stopped;
                        break;
                    case State.Stopped:
                        if (target == State.Destroyed) goto destroy;
                        a.PerformRestart();
                        a.PerformStart();
                        app.Dispatch(c => c.OnActivityStarted(a));
                        States[a] = State.Started;
                        break;
                }
                continue;
                destroy:
                a.PerformDestroy();
                a.IsDestroyed = true;
                app.Dispatch(c => c.OnActivityDestroyed(a));
                States[a] = State.Destroyed;
            }
        }

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Receivers.Add((receiver, filter));

        internal static void UnregisterReceiver(BroadcastReceiver receiver) => Receivers.RemoveAll(r => r.Receiver == receiver);

        /// <summary>Delivers the intent on the main thread to the receivers registered for its action and to the
        /// enabled manifest receivers ([BroadcastReceiver] with a matching [IntentFilter]), each a new instance.</summary>
        internal static void SendBroadcast(Intent intent)
        {
            Looper.MainLooper.Post(() =>
            {
                var app = CurrentApplication;
                foreach (var r in Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToArray())
                    r.Receiver.OnReceive(app, intent);
                foreach (var t in _manifestTypes.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract))
                {
                    var declared = t.GetCustomAttribute<BroadcastReceiverAttribute>();
                    if (declared == null || !app.PackageManager.IsEnabled(t, declared.Enabled))
                        continue;
                    var target = intent.Component?.Class?.Type;
                    if (target != null ? target != t : !t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)))
                        continue;
                    ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(app, intent);
                }
            });
        }

        internal static Java.Lang.Object GetSystemService(string name)
        {
            lock (Services)
            {
                if (!Services.TryGetValue(name ?? "", out var service))
                {
                    service = name switch
                    {
                        Context.ConnectivityService => new Android.Net.ConnectivityManager(),
                        Context.DownloadService => new DownloadManager(),
                        Context.StorageService => new Android.OS.Storage.StorageManager(),
                        Context.AccountService => new Android.Accounts.AccountManager(),
                        Context.PowerService => new PowerManager(),
                        _ => null,
                    };
                    if (service != null)
                        Services[name] = service;
                }
                return service;
            }
        }

        static Type[] TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
