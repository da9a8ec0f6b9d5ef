using System.Linq;
using Xamarin.Forms;

namespace dralaVia.Mobile.Validation.Implementations
{
    /// <summary>
    /// An error message shown in red right under a form's field (or at the end of a panel), and
    /// taken away once the field is right.
    /// </summary>
    public static class InlineError
    {
        private const string ErrorClassId = "InlineError";

        /// <summary>
        /// Shows msg under the element, or removes the message when msg is empty.
        /// </summary>
        public static void ShowOrRemoveError(View element, string msg)
        {
            if (element == null) return;

            Layout<View> layout;
            int position;
            if (element is Layout<View> panel)
            {
                layout = panel;
                position = panel.Children.Count;
            }
            else
            {
                // A field framed by its control sits in a Frame: the message goes under the frame.
                var field = element.Parent is Frame frame ? (View)frame : element;
                layout = field.Parent as Layout<View>;
                if (layout == null) return;
                position = layout.Children.IndexOf(field) + 1;
            }

            var existing = layout.Children.OfType<Label>().FirstOrDefault(l => l.ClassId == ErrorClassId);
            if (string.IsNullOrEmpty(msg))
            {
                if (existing != null) layout.Children.Remove(existing);
                return;
            }

            if (existing != null)
            {
                existing.Text = msg;
                return;
            }

            var label = new Label { ClassId = ErrorClassId, Text = msg, FontSize = 12, TextColor = Color.FromHex(AppConfig.TextRed) };
            layout.Children.Insert(System.Math.Min(position, layout.Children.Count), label);
        }
    }
}
