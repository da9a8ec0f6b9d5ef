/*
 * Supplies the contents of Google Maps marker info windows by inflating a layout and putting the
 * marker's title and snippet in its two text views. GetInfoWindow returns null, so the map keeps
 * its default window frame and only the inner contents come from here.
 */
using System;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;

namespace dralaVia.Mobile.Droid.Utils
{
    public class AffaireInfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        private Activity _ctx;

        public AffaireInfoWindowAdapter(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }

        public AffaireInfoWindowAdapter(Activity ctx)
        {
            _ctx = ctx;
        }

        public View GetInfoContents(Marker marker)
        {
            // A new view is inflated on every call and needs _ctx, which the JNI handle
            // constructor leaves null.
            var v = _ctx.LayoutInflater.Inflate(Resource.Layout.view_infowindow_affaire, null, false);

            var title = v.FindViewById<TextView>(Android.Resource.Id.Text1);
            var other = v.FindViewById<TextView>(Android.Resource.Id.Text2);

            title.Text = marker.Title;
            other.Text = marker.Snippet;

            return v;
        }

        public View GetInfoWindow(Marker marker)
        {
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            _ctx = null;

            base.Dispose(disposing);
        }
    }
}
