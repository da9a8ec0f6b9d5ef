// Stand-in for the Android part of the Xamarin.Essentials package (Platform.Init and the web
// authenticator's callback activity); the cross-platform part is the stand-in in
// stubs/Packages/Xamarin.Essentials.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        public static Context AppContext => Application.Context;

        public static void Init(Application application) =>
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(application);

        /// <summary>Tracks the activity and lets Launcher open URIs through the device's activities (unless the host set its own).</summary>
        public static void Init(Activity activity, Bundle bundle)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(activity, bundle);
            Launcher.OpenUri ??= OpenUri;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        static Task<bool> OpenUri(Uri uri)
        {
            try
            {
                var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.OriginalString));
                intent.AddFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
                return Task.FromResult(true);
            }
            catch (ActivityNotFoundException)
            {
                return Task.FromResult(false);
            }
        }
    }

    /// <summary>Receives the browser's redirect to the callback scheme and hands it to WebAuthenticator.</summary>
    public abstract class WebAuthenticatorCallbackActivity : Activity
    {
        protected WebAuthenticatorCallbackActivity() { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var data = Intent?.Data;
            if (data != null)
                WebAuthenticator.OnResume(new Uri(data.ToString()));
            Finish();
        }
    }
}
