using Android.Content;
using dralaVia.Mobile.Core.Interfaces;

namespace dralaVia.Mobile.Droid.Services
{
    /// <summary>
    /// Opens another app (e.g. e-RC through erc://...) with a VIEW intent on its URI.
    /// </summary>
    public class ExternalAppHandler : IExternalAppHandler
    {
        private readonly Context _context;

        public ExternalAppHandler(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// False when no installed app handles the URI.
        /// </summary>
        public bool LaunchExternalApp(string uri)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
            // Started from the application context, outside any activity's task.
            intent.AddFlags(ActivityFlags.NewTask);
            try
            {
                _context.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }
        }
    }
}
