/*
 * Grid-based list item view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireListItemTemplate : Grid
    {
        public AffaireListItemTemplate()
        {
            // Creates the children declared in the XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
