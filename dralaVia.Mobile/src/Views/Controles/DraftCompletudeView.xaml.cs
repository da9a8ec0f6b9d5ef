/*
 * Hosts a layout defined in XAML; the constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DraftCompletudeView : StackLayout
    {
        public DraftCompletudeView()
        {
            InitializeComponent();
        }
    }
}
