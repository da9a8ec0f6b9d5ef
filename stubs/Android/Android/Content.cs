// Stand-in for the Android platform (Mono.Android): Android.Content (Context, Intent, broadcasts,
// components), Android.Content.PM and Android.Net.Uri. Starting activities and sending broadcasts go
// through Android.App.ActivityThread, the stand-in's process and activity manager.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string DownloadService = "download";
        public const string StorageService = "storage";
        public const string AccountService = "account";
        public const string PowerService = "power";
        public const string LayoutInflaterService = "layout_inflater";

        Android.Views.LayoutInflater _inflater;

        protected Context() { }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>The process's Application.</summary>
        public virtual Context ApplicationContext => ActivityThread.CurrentApplication;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual string PackageName => ActivityThread.PackageName;

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Shared;

        /// <summary>The system service of that name, or null for a name this device does not offer.</summary>
        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == LayoutInflaterService
                ? _inflater ??= new Android.Views.LayoutInflater(this)
                : ActivityThread.GetSystemService(name);

        /// <summary>The user grants every permission the app declares in its manifest.</summary>
        public virtual Permission CheckSelfPermission(string permission) =>
            ActivityThread.IsGranted(permission) ? Permission.Granted : Permission.Denied;

        public virtual void StartActivity(Intent intent) => ActivityThread.StartActivity(intent);

        public virtual void SendBroadcast(Intent intent) => ActivityThread.SendBroadcast(intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            ActivityThread.RegisterReceiver(receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => ActivityThread.UnregisterReceiver(receiver);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();
        readonly List<string> _categories = new List<string>();

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, Java.Lang.Class.FromType(type));
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public ComponentName Component { get; set; }

        public ActivityFlags Flags { get; private set; }

        public ICollection<string> Categories => _categories;

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, long value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);

        Intent Put(string name, object value)
        {
            _extras[name] = value;
            return this;
        }

        /// <summary>The activity that StartActivity would start for this intent, or null when nothing handles it.</summary>
        public ComponentName ResolveActivity(PackageManager pm) => ActivityThread.ResolveActivity(this);

        public bool HasExtra(string name) => _extras.ContainsKey(name);

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string : null;
        public long GetLongExtra(string name, long defaultValue) => _extras.TryGetValue(name, out var v) && v is long l ? l : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => _extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;

        public override string ToString() =>
            $"Intent {{ act={Action} dat={Data} typ={Type} cmp={Component?.ClassName} flg={Flags} }}";
    }

    /// <summary>The filter of a receiver registered at run time (RegisterReceiver).</summary>
    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();

        public IntentFilter() { }

        public IntentFilter(string action)
        {
            AddAction(action);
        }

        public void AddAction(string action) => _actions.Add(action);

        public bool HasAction(string action) => _actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>Declares a manifest receiver; its [IntentFilter] actions are what it receives.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Java.Lang.Class cls)
        {
            PackageName = context?.PackageName;
            Class = cls ?? throw new ArgumentNullException(nameof(cls));
            ClassName = cls.Name;
        }

        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        /// <summary>The app's class, null for another app's component.</summary>
        internal Java.Lang.Class Class { get; }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        NewTask = 0x10000000,
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public enum TrimMemory
    {
        RunningModerate = 5,
        RunningLow = 10,
        RunningCritical = 15,
        UiHidden = 20,
        Background = 40,
        Moderate = 60,
        Complete = 80,
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ComponentEnabledState
    {
        Default = 0,
        Enabled = 1,
        Disabled = 2,
    }

    [Flags]
    public enum ComponentEnableOption
    {
        DontKillApp = 1,
    }

    /// <summary>Keeps the enabled state that the app sets for its own manifest components.</summary>
    public abstract class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new DevicePackageManager();

        readonly Dictionary<string, ComponentEnabledState> _states = new Dictionary<string, ComponentEnabledState>();

        public void SetComponentEnabledSetting(ComponentName componentName, ComponentEnabledState newState, ComponentEnableOption flags)
        {
            lock (_states)
                _states[componentName.ClassName] = newState;
        }

        public ComponentEnabledState GetComponentEnabledSetting(ComponentName componentName)
        {
            lock (_states)
                return _states.TryGetValue(componentName.ClassName, out var s) ? s : ComponentEnabledState.Default;
        }

        /// <summary>Enabled state of a manifest component: what was set, else what the manifest declares.</summary>
        internal bool IsEnabled(Type component, bool declared)
        {
            lock (_states)
                return _states.TryGetValue(component.FullName, out var s) && s != ComponentEnabledState.Default
                    ? s == ComponentEnabledState.Enabled
                    : declared;
        }

        sealed class DevicePackageManager : PackageManager { }
    }
}

namespace Android.Net
{
    /// <summary>An RFC 2396 URI as Android keeps it: parsed leniently, any scheme (e-plans-login://?token=...).</summary>
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri FromFile(Java.IO.File file) =>
            Parse("file://" + string.Join("/", file.AbsolutePath.Replace('\\', '/').Split('/').Select(System.Uri.EscapeDataString)));

        public abstract string Scheme { get; }
        public abstract string Host { get; }
        public abstract string Path { get; }
        public abstract string Query { get; }

        /// <summary>The decoded value of the first query parameter with that name, or null.</summary>
        public string GetQueryParameter(string key)
        {
            if (string.IsNullOrEmpty(Query))
                return null;
            foreach (var pair in Query.Split('&'))
            {
                var eq = pair.IndexOf('=');
                var name = eq < 0 ? pair : pair.Substring(0, eq);
                if (Decode(name) == key)
                    return eq < 0 ? "" : Decode(pair.Substring(eq + 1));
            }
            return null;
        }

        static string Decode(string s) => System.Uri.UnescapeDataString(s.Replace('+', ' '));

        sealed class StringUri : Uri
        {
            readonly string _text;

            public StringUri(string text)
            {
                _text = text;
                var rest = text;
                var hash = rest.IndexOf('#');
                if (hash >= 0) rest = rest.Substring(0, hash);
                var colon = rest.IndexOf(':');
                if (colon > 0 && rest.Substring(0, colon).All(c => char.IsLetterOrDigit(c) || c == '+' || c == '-' || c == '.'))
                {
                    Scheme = rest.Substring(0, colon);
                    rest = rest.Substring(colon + 1);
                }
                var q = rest.IndexOf('?');
                if (q >= 0)
                {
                    Query = rest.Substring(q + 1);
                    rest = rest.Substring(0, q);
                }
                if (rest.StartsWith("//"))
                {
                    var slash = rest.IndexOf('/', 2);
                    var authority = slash < 0 ? rest.Substring(2) : rest.Substring(2, slash - 2);
                    var at = authority.LastIndexOf('@');
                    if (at >= 0) authority = authority.Substring(at + 1);
                    var port = authority.LastIndexOf(':');
                    Host = port >= 0 ? authority.Substring(0, port) : authority;
                    rest = slash < 0 ? "" : rest.Substring(slash);
                }
                Path = System.Uri.UnescapeDataString(rest);
            }

            public override string Scheme { get; }
            public override string Host { get; }
            public override string Path { get; }
            public override string Query { get; }

            public override string ToString() => _text;
        }
    }
}
