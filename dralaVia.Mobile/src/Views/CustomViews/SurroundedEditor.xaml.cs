using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A multi-line text field framed like SurroundedEntry, its caption shown once filled.
    /// </summary>
    public partial class SurroundedEditor : SurroundedElement
    {
        public delegate void EventHandler(object sender);

        public event EventHandler ValueChanged;

        public SurroundedEditor()
        {
            InitializeComponent();
        }

        private async void TextEditor_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TitleLabel.IsVisible = !string.IsNullOrEmpty(Editor.Text);
            ValueChanged?.Invoke(sender);
            await TextChanged();
        }

        protected override void SetSpellCheck(bool val)
        {
            Editor.IsSpellCheckEnabled = val;
        }

        public override void FocusElement()
        {
            UnfocusCancellationToken?.Cancel();
            Editor.Focus();
        }
    }
}
