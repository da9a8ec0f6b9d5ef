using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Droid.App;
using dralaVia.Mobile.Droid.DependencyServices;
using Xamarin.Forms;

namespace dralaVia.Mobile.Droid
{
    /// <summary>
    /// Hosts the Forms application, started by SplashActivity. It also opens app links
    /// (belvarix://...?numeroAffaire=...), handed to App.OnAppLinkRequestReceived; SingleTop sends a
    /// link that arrives while it runs to OnNewIntent instead of a second instance.
    /// </summary>
    [Activity(Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTop,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "belvarix")]
    public class MainActivity : ScopedActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);
            Xamarin.FormsMaps.Init(this, savedInstanceState);

            // For the pages that take it from DependencyService rather than from the scope.
            DependencyService.Register<IFileService, FileService>();

            // The activity's scope becomes the App's ApplicationScope.
            LoadApplication(new global::dralaVia.Mobile.App(Scope));

            SendAppLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            SendAppLink(intent);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Only a VIEW intent with a link is one; the launch from SplashActivity has none.
        /// </summary>
        private static void SendAppLink(Intent intent)
        {
            var link = intent?.Data;
            if (intent?.Action != Intent.ActionView || link == null)
                return;

            Xamarin.Forms.Application.Current?.SendOnAppLinkRequestReceived(new System.Uri(link.ToString()));
        }
    }
}
