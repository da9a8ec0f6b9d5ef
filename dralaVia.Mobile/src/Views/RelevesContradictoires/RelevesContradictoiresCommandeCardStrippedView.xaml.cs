/*
 * A StackLayout-based card that only builds its XAML-defined content and, unlike the other card
 * views, exposes no Tapped event.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.RelevesContradictoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelevesContradictoiresCommandeCardStrippedView : StackLayout
    {
        public RelevesContradictoiresCommandeCardStrippedView()
        {
            InitializeComponent();
        }
    }
}
