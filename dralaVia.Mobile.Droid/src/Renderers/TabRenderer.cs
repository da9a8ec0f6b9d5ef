/*
 * Renders RoundedBoxView as a native Tab view drawn on a canvas: a filled shape with rounded top
 * corners and a border along the top and both sides, with no bottom edge. TabRenderer creates the
 * Tab once and invalidates it when a colour, border width, radius or background property changes.
 * Tab.OnDraw reads those values from the element on every draw, filling first and stroking on top.
 */
using Android.Content;
using Android.Graphics;
using dralaVia.Mobile.Droid.Renderers;
using dralaVia.Mobile.Droid.Utils;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RoundedBoxView), typeof(TabRenderer))]

namespace dralaVia.Mobile.Droid.Renderers
{
    public class TabRenderer : Xamarin.Forms.Platform.Android.AppCompat.ViewRenderer<RoundedBoxView, Tab>
    {
        private Tab _tab;

        public TabRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<RoundedBoxView> e)
        {
            base.OnElementChanged(e);

            // Only the first element gets a Tab.
            if (e.OldElement != null || Element == null)
                return;

            _tab = new Tab(Resources.DisplayMetrics.Density, Context)
            {
                RoundedBoxView = Element
            };

            SetNativeControl(_tab);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case nameof(RoundedBoxView.BorderColor):
                case nameof(RoundedBoxView.BorderWidth):
                case nameof(RoundedBoxView.Radius):
                case nameof(RoundedBoxView.TabColor):
                case nameof(RoundedBoxView.BackgroundColor):
                    _tab.PostInvalidate();
                    break;
            }
        }
    }

    public class Tab : global::Android.Views.View
    {
        private readonly float _density;

        public Tab(float density, Context context) : base(context)
        {
            _density = density;
        }

        /// <summary>
        /// Must be set before the first draw, since OnDraw reads all its values from it.
        /// </summary>
        public RoundedBoxView RoundedBoxView { get; set; }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            int radius = RoundedBoxView.Radius;
            var diameter = radius * 2;
            // The border width is scaled by density and by 2/3, so BorderWidth 3 at density 2
            // gives 4 px. The radius is used as given, without density scaling.
            var strokeWidth = 2 * RoundedBoxView.BorderWidth * _density / 3f;

            DrawFill(canvas, strokeWidth, diameter, radius);
            DrawBorder(canvas, strokeWidth, diameter, radius);
        }

        /// <summary>
        /// The fill is two rectangles, the body below the corner height and the strip between the
        /// corners, plus a full circle in each top corner. Insets of strokeWidth / 2 align the fill
        /// with the border's centre line.
        /// </summary>
        private void DrawFill(Canvas canvas, float strokeWidth, int diameter, int radius)
        {
            var paint = new Paint();
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = RoundedBoxView.TabColor.ToAndroid();

            // draw fill
            canvas.DrawRect(
                strokeWidth / 2f,
                radius + strokeWidth / 2f,
                canvas.Width - strokeWidth / 2f,
                canvas.Height,
                paint);
            canvas.DrawRect(
                radius + strokeWidth / 2f,
                strokeWidth / 2f,
                canvas.Width - radius - strokeWidth / 2f,
                radius + strokeWidth / 2f,
                paint);
            DrawLeftArc(canvas, strokeWidth, diameter, paint, true);
            DrawRightArc(canvas, diameter, strokeWidth, paint, true);
        }

        private void DrawBorder(Canvas canvas, float strokeWidth, int diameter, int radius)
        {
            // draw border
            var paintStroke = new Paint {AntiAlias = true};
            paintStroke.SetStyle(Paint.Style.Stroke);
            paintStroke.StrokeWidth = strokeWidth;
            paintStroke.StrokeCap = Paint.Cap.Round;
            paintStroke.Color = RoundedBoxView.BorderColor.ToAndroid();

            // The top line runs only between the corners, and the quarter arcs close the corners.
            canvas.DrawLine(
                radius + strokeWidth / 2f,
                strokeWidth / 2f,
                canvas.Width - radius - strokeWidth / 2f,
                strokeWidth / 2f,
                paintStroke);

            // With HasTop, the side lines start at the top edge; otherwise they start below the
            // corner radius and meet the arcs.
            var top = RoundedBoxView.HasTop ? 0f : radius + strokeWidth / 2f;
            canvas.DrawLine(
                strokeWidth / 2f,
                top,
                strokeWidth / 2f,
                canvas.Height,
                paintStroke);
            canvas.DrawLine(
                canvas.Width - strokeWidth / 2f,
                top,
                canvas.Width - strokeWidth / 2f,
                canvas.Height,
                paintStroke);

            DrawLeftArc(canvas, strokeWidth, diameter, paintStroke, false);
            DrawRightArc(canvas, diameter, strokeWidth, paintStroke, false);
        }

        /// <summary>
        /// Takes diameter before strokeWidth, unlike DrawLeftArc, and both calls pass them in
        /// matching order. The square covers the top-right corner: with useCenter the sweep is a
        /// full 360-degree circle for the fill, and without it the 90 degrees from 270 draw the
        /// top-right quarter.
        /// </summary>
        private static void DrawRightArc(Canvas canvas, int diameter, float strokeWidth, Paint strokePaint,
            bool useCenter)
        {
            var rectangle = new RectF();
            rectangle.Set(
                canvas.Width - diameter - strokeWidth / 2f,
                strokeWidth / 2f,
                canvas.Width - strokeWidth / 2f,
                diameter + strokeWidth / 2f);
            canvas.DrawArc(rectangle, 270, useCenter ? 360 : 90, useCenter, strokePaint);
        }

        /// <summary>
        /// Uses the same square at the top-left, and the border sweep starting at 180 draws the
        /// top-left quarter.
        /// </summary>
        private static void DrawLeftArc(Canvas canvas, float strokeWidth, int diameter, Paint strokePaint, bool useCenter)
        {
            var rectangle = new RectF();
            rectangle.Set(
                strokeWidth / 2f,
                strokeWidth / 2f,
                diameter + strokeWidth / 2f,
                diameter + strokeWidth / 2f
            );
            canvas.DrawArc(rectangle, 180, useCenter ? 360 : 90, useCenter, strokePaint);
        }
    }
}
