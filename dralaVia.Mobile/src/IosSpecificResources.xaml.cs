/*
 * Resource dictionary compiled from its paired XAML; construction fills it with that XAML's
 * entries.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IosSpecificResources : ResourceDictionary
    {
        public IosSpecificResources()
        {
            // Generated from the paired XAML, this call loads the entries; without it the
            // dictionary stays empty.
            InitializeComponent();
        }
    }
}
