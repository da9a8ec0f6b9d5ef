/*
 * Loads this card's XAML layout and re-raises its tap gesture as a public Tapped event, which the
 * stripped variant lacks.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.RelevesContradictoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelevesContradictoiresCommandeCardView
    {
        public event EventHandler Tapped;

        public RelevesContradictoiresCommandeCardView()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Subscribers get the recognizer's sender rather than this card; nothing is raised
            // when no handler is attached.
            Tapped?.Invoke(sender, e);
        }
    }
}
