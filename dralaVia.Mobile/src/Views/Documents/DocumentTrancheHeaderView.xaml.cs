/*
 * Code-behind for a Label subclass whose properties come from its XAML, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentTrancheHeaderView : Label
    {
        #region Constructors

        public DocumentTrancheHeaderView()
        {
            // Without this call, the label's XAML settings are never applied.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
