/*
 * Makes Forms buttons on Android render with zero padding on the native AppCompat button.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Widget;
using Android.Views;

namespace dralaVia.Mobile.Droid.Renderers
{
    public class CustomButtonRenderer : Xamarin.Forms.Platform.Android.AppCompat.ButtonRenderer
    {
        public CustomButtonRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            // This runs after the base call, which sets up Control; Control can still be null, so
            // the call is null-checked.
            Control?.SetPadding(0, 0, 0, 0);
        }
    }
}
