using dralaVia.Mobile.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
    }
}
