using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Text;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Models.Map;

namespace dralaVia.Mobile.Droid.Services
{
    /// <summary>
    /// Phone calls and directions through the apps of the device, and text measuring.
    /// </summary>
    public class AndroidDeviceFeature : IDeviceFeature
    {
        private const string ActionDial = "android.intent.action.DIAL";

        private static Context Context => Android.App.Application.Context;

        /// <summary>
        /// Opens the dialer with the number, for the user to place the call.
        /// </summary>
        public void PhoneCall(string number)
        {
            Start(new Intent(ActionDial, Android.Net.Uri.Parse("tel:" + number)));
        }

        /// <summary>
        /// Lets the device's map app show the place, labelled.
        /// </summary>
        public void OpenMapDirection(string label, double latitude, double longitude)
        {
            var position = string.Format(CultureInfo.InvariantCulture, "{0},{1}", latitude, longitude);
            var uri = $"geo:{position}?q={position}({System.Uri.EscapeDataString(label ?? string.Empty)})";
            Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));
        }

        public void OpenMapDirection(MapApplication application, double latitude, double longitude)
        {
            var scheme = AndroidSchemes().FirstOrDefault(s => s.Application == application);
            if (scheme == null)
                return;

            var uri = string.Format(CultureInfo.InvariantCulture, scheme.FullScheme, latitude, longitude);
            Start(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));
        }

        /// <summary>
        /// The map apps with an Android scheme that an installed app handles.
        /// </summary>
        public IEnumerable<MapApplication> AvailableMapApplications()
        {
            return AndroidSchemes()
                .Where(s => new Intent(Intent.ActionView, Android.Net.Uri.Parse(s.BaseScheme)).ResolveActivity(Context.PackageManager) != null)
                .Select(s => s.Application)
                .ToList();
        }

        /// <summary>
        /// Height, in device-independent units, of the text wrapped at width.
        /// </summary>
        public double MeasureTextSize(string text, double width, double fontSize, string fontName = null)
        {
            var density = Context.Resources.DisplayMetrics.Density;
            var paint = new TextPaint { TextSize = (float)fontSize * density };
            if (fontName != null)
                paint.SetTypeface(Typeface.Create(fontName, TypefaceStyle.Normal));

            var layout = new StaticLayout(text, paint, (int)(width * density), Layout.Alignment.AlignNormal, 1f, 0f, false);
            return layout.Height / density;
        }

        private static IEnumerable<MapScheme> AndroidSchemes() =>
            MapScheme.All.Where(s => s.Platform.HasFlag(DevicePlatform.Android));

        /// <summary>
        /// Started outside any activity's task, as it goes to another app.
        /// </summary>
        private static void Start(Intent intent)
        {
            intent.AddFlags(ActivityFlags.NewTask);
            Context.StartActivity(intent);
        }
    }
}
