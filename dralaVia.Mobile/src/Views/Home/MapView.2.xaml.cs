/*
 * Sets up the map page: on Android it applies the hardware acceleration option from DeviceOptions,
 * then shows DirectionChooserView in the Shell title bar.
 */
using dralaVia.Mobile.Services.LocalService;
using dralaVia.Mobile.Views.CustomAttachedProperty;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Home;
using dralaVia.Model.Responses;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentPageBase
    {
        public MapView()
        {
            // Must run first, because it creates DirectionChooserView from the XAML; without it
            // the title view would be null.
            InitializeComponent();
            // The acceleration setting applies only on Android, so other platforms skip it.
            if (Device.RuntimePlatform == Device.Android)
                On<Android>().SetHardwareAcceleration(DeviceOptions.HardwareAccelerationAndroid);
            Shell.SetTitleView(this,DirectionChooserView);
        }
    }
}
