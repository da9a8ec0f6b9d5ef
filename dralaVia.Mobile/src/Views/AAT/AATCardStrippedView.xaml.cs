/*
 * Code-behind for a StackLayout whose content is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AATCardStrippedView : StackLayout {
        public AATCardStrippedView() {
            // Builds the children declared in the XAML; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
