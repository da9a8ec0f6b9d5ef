/*
 * Converts a Forms ImageSource to an Android Bitmap using the Forms handler that matches its kind,
 * then rescales the bitmap to the device's pixel density. ResizeBitmap does the scaling and
 * recycles its input.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace dralaVia.Mobile.Droid.Extensions
{
    public static class AndroidImageExtensions
    {
        // Pixel density reference
        private const double DensityReference = 2.75;

        public static async Task<Bitmap> ToBitmap(this ImageSource source, Context context)
        {
            IImageSourceHandler handler = null;

            if (source is UriImageSource)
                handler = new ImageLoaderSourceHandler();
            else if (source is FileImageSource)
                handler = new FileImageSourceHandler();
            else if (source is StreamImageSource)
                handler = new StreamImagesourceHandler();

            var face = await handler.LoadImageAsync(source, context);

            var originalDensity = context.Resources.DisplayMetrics.Density;
            // The loaded bitmap is treated as made for density 2.75. A density within 0.1 of that
            // keeps the bitmap as loaded. Otherwise the scale is density / 2.75: at density 2.0 a
            // 100 px width becomes 72 px.
            if (Math.Abs(originalDensity - DensityReference) > .1)
            {
                var sizeRatio = originalDensity / DensityReference;
                face = ResizeBitmap(face, (float) sizeRatio);
            }

            return face;
        }

        public static Bitmap ResizeBitmap(Bitmap bitmap, float scale)
        {
            // Resize bitmap
            var nWidth = (int) (bitmap.Width * scale);
            var nHeight = (int) (bitmap.Height * scale);

            // Sizes are truncated and filtering is off. The input bitmap is recycled, so callers
            // must use only the returned one.
            var resized = Bitmap.CreateScaledBitmap(bitmap, nWidth, nHeight, false);
            // Clear the old one
            bitmap.Recycle();

            return resized;
        }
    }
}
