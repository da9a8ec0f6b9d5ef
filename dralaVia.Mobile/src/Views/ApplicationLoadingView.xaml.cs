/*
 * Shows the launch logo, then on appearing waits briefly and has the navigation service set up the
 * home page.
 */
using System.Reflection;
using System.Threading.Tasks;
using dralaVia.Mobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationLoadingView : ContentPage
    {
        public ApplicationLoadingView()
        {
            InitializeComponent();

            Logo.Source = ImageSource.FromResource("dralaVia.Mobile.Images.LaunchscreenLogo.png", typeof(ApplicationLoadingView).GetTypeInfo().Assembly);
        }

        protected override async void OnAppearing()
        {
            await Task.Delay(100);

            // base.OnAppearing runs only after both the delay and the home-page setup have
            // completed.
            await NavigationService.InitializeHomePage();

            base.OnAppearing();
        }
    }
}
