/*
 * Label renderer that turns off the native view's scroll bars and reapplies a bold or italic
 * typeface from the Forms FontAttributes.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.FastRenderers;
using LocalLabelRenderer = dralaVia.Mobile.Droid.Renderers.LocalLabelRenderer;

[assembly: ExportRenderer(typeof(Label), typeof(LocalLabelRenderer), Priority = 3)]

namespace dralaVia.Mobile.Droid.Renderers
{
    /// <summary>
    /// Updates the label renderer to prevent the label from having scroll bars and updates the typeface correctly to work around
    /// a bug with updating the typeface on Android.
    /// </summary>
    public class LocalLabelRenderer : LabelRenderer
    {
        /// <summary>
        /// Makes the first property change of any kind apply the typeface once.
        /// </summary>
        private bool _hasSetAttributes;

        public LocalLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            // Scroll bars and typeface are set here only if a native control already exists;
            // otherwise the first property change applies the typeface.
            if (Control != null)
            {
                Control.HorizontalScrollBarEnabled = false;
                Control.VerticalScrollBarEnabled = false;

                SetAttributes();
            }

            base.OnElementChanged(e);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!_hasSetAttributes)
            {
                SetAttributes();
                _hasSetAttributes = true;
            }

            if (e.PropertyName == "FontAttributes")
            {
                SetAttributes();
            }

            base.OnElementPropertyChanged(sender, e);
        }

        private void SetAttributes()
        {
            if (Control is null)
                return;

            var fontAttributes = Element.FontAttributes;
            // Italic takes precedence, so Bold | Italic gives italic only. With neither flag the
            // current typeface is left as it is. A null typeface with a style uses the default
            // family in that style.
            if (fontAttributes.HasFlag(FontAttributes.Italic))
                Control.SetTypeface(null, Android.Graphics.TypefaceStyle.Italic);
            else if (fontAttributes.HasFlag(FontAttributes.Bold))
                Control.SetTypeface(null, Android.Graphics.TypefaceStyle.Bold);
        }
    }
}
