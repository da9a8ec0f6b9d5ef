/*
 * Code-behind for a StackLayout whose children are declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterView : StackLayout
    {
        public FilterView()
        {
            // Builds the children declared in the matching XAML.
            InitializeComponent();
        }
    }
}
