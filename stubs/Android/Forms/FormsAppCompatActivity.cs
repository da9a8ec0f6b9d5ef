// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that hosts a Forms
// Application. It makes it Application.Current (the page tree the screen shows, through PlatformNavigation)
// and turns the activity's lifecycle into the Application's start, sleep and resume, and the Back key into
// the page's back handling.
using System;
using Android.OS;
using AndroidX.AppCompat.App;
using FormsApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        FormsApplication _application;
        PlatformNavigation _platform;
        bool _started;
        bool _stopped;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(FormsApplication application)
        {
            if (!Forms.IsInitialized)
                throw new InvalidOperationException("Call Forms.Init (Activity, Bundle) before LoadApplication.");
            _application = application ?? throw new ArgumentNullException(nameof(application));
            FormsApplication.SetCurrentApplication(application);
            _platform?.Detach();
            _platform = new PlatformNavigation(application, this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!_started)
            {
                _started = true;
                _application?.SendStart();
            }
            else if (_stopped)
            {
                _application?.SendResume();
            }
            _stopped = false;
        }

        /// <summary>The pages are on screen once the activity is.</summary>
        protected override void OnResume()
        {
            base.OnResume();
            _platform?.Show();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _stopped = true;
            _application?.SendSleep();
        }

        protected override void OnDestroy()
        {
            _platform?.Detach();
            _platform = null;
            base.OnDestroy();
        }

        /// <summary>The page handles Back first (a NavigationPage pops, a modal page closes); otherwise the activity closes.</summary>
        public override void OnBackPressed()
        {
            if (_platform?.HandleBackPressed() == true)
                return;
            base.OnBackPressed();
        }
    }
}
