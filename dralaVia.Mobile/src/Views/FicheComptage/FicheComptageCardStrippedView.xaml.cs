/*
 * Stack layout built from compiled XAML that relays its submit button's click to subscribers of
 * Submitted.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageCardStrippedView : StackLayout
    {
        public event EventHandler Submitted;

        public FicheComptageCardStrippedView()
        {
            InitializeComponent();
        }

        private void SubmitButton_OnClicked(object sender, EventArgs e)
        {
            // Forwards the button as sender rather than this view, and does nothing when no
            // handler is attached.
            Submitted?.Invoke(sender, e);
        }
    }
}
