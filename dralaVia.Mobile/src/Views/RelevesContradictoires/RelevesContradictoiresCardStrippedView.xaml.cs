/*
 * Code-behind for a Grid whose layout is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace dralaVia.Mobile.Views.RelevesContradictoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelevesContradictoiresCardStrippedView : Grid
    {
        public RelevesContradictoiresCardStrippedView()
        {
            // Builds the XAML-declared children; they do not exist before this returns.
            InitializeComponent();
        }
    }
}
