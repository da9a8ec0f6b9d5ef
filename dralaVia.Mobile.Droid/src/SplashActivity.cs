using Android.App;
using Android.Content;
using AndroidX.AppCompat.App;

namespace dralaVia.Mobile.Droid
{
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class SplashActivity : AppCompatActivity
    {
		/// <summary>
		/// Opens the main screen and closes this one, so it does not stay on the back stack.
		/// </summary>
		protected override void OnResume()
		{
			StartActivity(new Intent(Application.Context, typeof(MainActivity)));
			base.OnResume();
			Finish();
		}

        /// <summary>
        /// Back is ignored so the splash cannot be dismissed by hand.
        /// </summary>
        public override void OnBackPressed() { }
    }
}
