/*
 * Renderer for ShapeView that creates one native Utils.Shape per renderer, built with the screen
 * density and pointing at the element, and redraws it when Color or IndicatorPercentage changes.
 */
using Android.Content;
using dralaVia.Mobile.Droid.Renderers;
using dralaVia.Mobile.Droid.Utils;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ShapeView), typeof(ShapeRenderer))]

namespace dralaVia.Mobile.Droid.Renderers
{
    public class ShapeRenderer : ViewRenderer<ShapeView, Utils.Shape>
    {
        private Utils.Shape _shape;

        public ShapeRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ShapeView> e)
        {
            base.OnElementChanged(e);

            // Runs only for the first element, so a renderer given another element keeps its
            // existing shape.
            if (e.OldElement != null || Element == null)
                return;

            _shape = new Utils.Shape(Resources.DisplayMetrics.Density, Context)
            {
                ShapeView = Element
            };

            SetNativeControl(_shape);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "Color" ||
                e.PropertyName == "IndicatorPercentage")
            {
                // PostInvalidate queues a redraw instead of drawing at once.
                _shape.PostInvalidate();
            }
        }
    }
}
