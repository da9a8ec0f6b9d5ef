using System;
using Android.Content;
using Android.Graphics;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms.Platform.Android;

namespace dralaVia.Mobile.Droid.Utils
{
    /// <summary>
    /// Draws a ShapeView inside its padding: a box or a circle filled with Color and outlined with
    /// StrokeColor, or, for CircleIndicator, a ring of StrokeColor filled clockwise from the top to
    /// IndicatorPercentage (0 to 100).
    /// </summary>
    public class Shape : global::Android.Views.View
    {
        private readonly float _density;

        public Shape(float density, Context context) : base(context)
        {
            _density = density;
        }

        public ShapeView ShapeView { get; set; }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            var padding = ShapeView.Padding;
            var strokeWidth = ShapeView.StrokeWidth * _density;
            // The stroke is centred on the outline, so half of it is kept inside the view.
            var left = (float)padding.Left * _density + strokeWidth / 2f;
            var top = (float)padding.Top * _density + strokeWidth / 2f;
            var right = canvas.Width - (float)padding.Right * _density - strokeWidth / 2f;
            var bottom = canvas.Height - (float)padding.Bottom * _density - strokeWidth / 2f;

            switch (ShapeView.ShapeType)
            {
                case ShapeType.Circle:
                    DrawCircle(canvas, left, top, right, bottom, strokeWidth);
                    break;
                case ShapeType.CircleIndicator:
                    DrawIndicator(canvas, left, top, right, bottom, strokeWidth);
                    break;
                default:
                    DrawBox(canvas, left, top, right, bottom, strokeWidth);
                    break;
            }
        }

        private void DrawBox(Canvas canvas, float left, float top, float right, float bottom, float strokeWidth)
        {
            if (ShapeView.Color != Xamarin.Forms.Color.Default)
                canvas.DrawRect(left, top, right, bottom, FillPaint(ShapeView.Color));

            if (!HasStroke(strokeWidth))
                return;
            var paint = StrokePaint(strokeWidth);
            canvas.DrawLine(left, top, right, top, paint);
            canvas.DrawLine(right, top, right, bottom, paint);
            canvas.DrawLine(right, bottom, left, bottom, paint);
            canvas.DrawLine(left, bottom, left, top, paint);
        }

        private void DrawCircle(Canvas canvas, float left, float top, float right, float bottom, float strokeWidth)
        {
            var oval = Square(left, top, right, bottom);

            // A 360 degree arc through the centre fills the disc.
            if (ShapeView.Color != Xamarin.Forms.Color.Default)
                canvas.DrawArc(oval, 0, 360, true, FillPaint(ShapeView.Color));

            if (HasStroke(strokeWidth))
                canvas.DrawArc(oval, 0, 360, false, StrokePaint(strokeWidth));
        }

        private void DrawIndicator(Canvas canvas, float left, float top, float right, float bottom, float strokeWidth)
        {
            var oval = Square(left, top, right, bottom);
            var percentage = Math.Max(0f, Math.Min(100f, ShapeView.IndicatorPercentage));

            // The rest of the ring, when a Color is given, as the gauge's track.
            if (ShapeView.Color != Xamarin.Forms.Color.Default)
            {
                var track = StrokePaint(strokeWidth);
                track.Color = ShapeView.Color.ToAndroid();
                canvas.DrawArc(oval, 0, 360, false, track);
            }

            if (percentage <= 0f)
                return;
            var paint = StrokePaint(strokeWidth);
            paint.StrokeCap = Paint.Cap.Round;
            canvas.DrawArc(oval, 270, percentage * 3.6f, false, paint);
        }

        private bool HasStroke(float strokeWidth) =>
            strokeWidth > 0 && ShapeView.StrokeColor != Xamarin.Forms.Color.Default;

        /// <summary>
        /// The largest square centred in the bounds, so a circle stays round in any view.
        /// </summary>
        private static RectF Square(float left, float top, float right, float bottom)
        {
            var size = Math.Min(right - left, bottom - top);
            var x = (left + right - size) / 2f;
            var y = (top + bottom - size) / 2f;
            var rect = new RectF();
            rect.Set(x, y, x + size, y + size);
            return rect;
        }

        private static Paint FillPaint(Xamarin.Forms.Color color)
        {
            var paint = new Paint { AntiAlias = true };
            paint.SetStyle(Paint.Style.Fill);
            paint.Color = color.ToAndroid();
            return paint;
        }

        private Paint StrokePaint(float strokeWidth)
        {
            var paint = new Paint { AntiAlias = true };
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeWidth = strokeWidth;
            paint.Color = ShapeView.StrokeColor.ToAndroid();
            return paint;
        }
    }
}
