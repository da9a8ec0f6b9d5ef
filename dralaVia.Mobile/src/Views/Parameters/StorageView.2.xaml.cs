/*
 * Code-behind for a storage settings page whose layout comes from compiled XAML; the constructor
 * loads it and keeps content inside the iOS safe area.
 */
using dralaVia.Mobile.Resources;
using dralaVia.Mobile.ViewModels.Parameters;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StorageView : ContentPage
    {
        public StorageView()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
        }

        private DataTemplate CreateAffaireTemplate()
        {
            return new DataTemplate(() =>
            {
                var forgetItem = new MenuItem
                {
                    Text = "Oublier l'affaire",
                    IsDestructive = true
                };
                forgetItem.Clicked += OnDelete;
                // Binding "." passes each cell's own bound item as the command parameter, so
                // OnDelete can tell which affaire to forget.
                forgetItem.SetBinding(MenuItem.CommandParameterProperty, ".");

                var cell = new ViewCell();
                cell.ContextActions.Add(forgetItem);
                cell.View = new AffaireSizeView();
                return cell;
            });
        }
    }
}
