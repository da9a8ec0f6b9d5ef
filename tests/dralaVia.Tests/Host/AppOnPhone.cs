using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Android.App;
using dralaVia.AndroidHost;
using dralaVia.Mobile.Core.Helpers;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Tests.Core;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>
    /// The app started as on a phone (stubs/AndroidHost) on a new device, against its own server
    /// replacement on a free port. Host tests share the static Forms and API state, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Host", DisableParallelization = true)]
    public class HostCollection { }

    sealed class AppOnPhone : IDisposable
    {
        static readonly TimeSpan Long = TimeSpan.FromSeconds(60);
        static readonly string[] Variables = { "DRALAVIA_DEVICE_DIR", "HOME", "XDG_DOCUMENTS_DIR", "DRALAVIA_APPS", "DRALAVIA_GPS" };
        readonly string _device = Path.Combine(Path.GetTempPath(), "dralavia-phone-" + Guid.NewGuid().ToString("N"));
        readonly string[] _variables = Array.ConvertAll(Variables, Environment.GetEnvironmentVariable);

        public StubServer Server { get; } = new StubServer();
        public Screen Screen { get; }

        /// <param name="apps">DRALAVIA_APPS: the other apps installed, by scheme (e.g. "waze,erc").</param>
        /// <param name="gps">DRALAVIA_GPS: the phone's position ("lat,lng").</param>
        public AppOnPhone(string apps = null, string gps = null)
        {
            Environment.SetEnvironmentVariable("DRALAVIA_DEVICE_DIR", _device);
            Environment.SetEnvironmentVariable("DRALAVIA_APPS", apps);
            Environment.SetEnvironmentVariable("DRALAVIA_GPS", gps);
            // The app takes its server address from AppConfig.xml when MainActivity creates it; each
            // activity created points it at this phone's server instead.
            Screen = Screen.Launch(typeof(dralaVia.Mobile.Droid.MainActivity).Assembly,
                app => app.RegisterActivityLifecycleCallbacks(new OnCreated(() => ApiRequestBuilder.OverrideUrl(Server.Url))));
            Shows("Salarié(e) Solrenor");
        }

        /// <summary>Waits until the screen shows the text; fails with the screen otherwise.</summary>
        public void Shows(string text)
        {
            if (!Screen.WaitFor(text, Long))
                Assert.Fail($"\"{text}\" not shown on:\n{Screen.Render()}");
        }

        /// <summary>The number of the first line of the screen that shows the text.</summary>
        public int Number(string shown) =>
            int.Parse(Regex.Match(Screen.Render(), @"\[(\d+)\][^\n]*" + Regex.Escape(shown)).Groups[1].Value);

        public void Do(params string[] commands)
        {
            foreach (var c in commands)
                Screen.Do(c);
        }

        /// <summary>Signs in through the sign-in page of the browser.</summary>
        public void SignIn(string user, string password)
        {
            Do("tap Salarié(e) Solrenor");
            Shows("browser: Connexion");
            Do("type 1 " + user, "type 2 " + password, "tap Se connecter");
        }

        /// <summary>Signs in and gets past the announcement to the home page.</summary>
        public void ToHome()
        {
            SignIn("jdupont", "jdupont");
            Shows("Me le Rappeler");
            Do("tap Me le Rappeler");
            Shows("Accueil *");
        }

        /// <summary>A client of the server signed in as that user.</summary>
        public HttpClient As(string user)
        {
            var http = new HttpClient();
            var login = http.PostAsync(Server.Url + "/0/Auth/LoginNew",
                new StringContent($"{{\"Username\":\"{user}\",\"Password\":\"{user}\"}}", Encoding.UTF8, "application/json")).Result;
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)JObject.Parse(login.Content.ReadAsStringAsync().Result)["JsonWebToken"]);
            return http;
        }

        /// <summary>What the server holds, read as jdupont.</summary>
        public JToken Get(string path)
        {
            using var http = As("jdupont");
            return JToken.Parse(http.GetAsync(Server.Url + path).Result.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            // Nothing of this phone is left waiting for the next one.
            while (PopupManager.Current != null)
                PopupManager.Dismiss();
            Xamarin.Essentials.WebAuthenticator.Cancel();
            ActivityThread.FinishAll();
            Screen.Pump();
            // A new phone is a new process: the pages of this app (its scope disposed) hear no more
            // messages, such as the "AddNew" that a contact sent gives an affaire's page.
            var subscriptions = (IDictionary)typeof(MessagingCenter).GetField("_subscriptions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MessagingCenter.Instance);
            foreach (IList list in subscriptions.Values)
                for (var i = list.Count - 1; i >= 0; i--)
                    if (((WeakReference)list[i].GetType().GetProperty("Subscriber").GetValue(list[i])).Target is Element)
                        list.RemoveAt(i);
            // Nor does it remember which server requests this app made lately.
            foreach (var type in typeof(WebApiCacheHistory<>).Assembly.GetTypes())
                foreach (var field in type.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                    if (!type.ContainsGenericParameters && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(WebApiCacheHistory<>))
                        field.SetValue(null, null);
            Server.Dispose();
            // The host set the device's folders for the process (Screen.Launch).
            for (var i = 0; i < Variables.Length; i++)
                Environment.SetEnvironmentVariable(Variables[i], _variables[i]);
            try { Directory.Delete(_device, true); } catch (IOException) { }
        }

        sealed class OnCreated : Java.Lang.Object, Android.App.Application.IActivityLifecycleCallbacks
        {
            readonly Action _action;
            public OnCreated(Action action) { _action = action; }
            public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState) => _action();
            public void OnActivityStarted(Activity activity) { }
            public void OnActivityResumed(Activity activity) { }
            public void OnActivityPaused(Activity activity) { }
            public void OnActivityStopped(Activity activity) { }
            public void OnActivityDestroyed(Activity activity) { }
        }
    }
}
