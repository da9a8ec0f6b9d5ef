using dralaVia.Mobile.ViewModels.Home;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.Controles;
using dralaVia.Mobile.Views.ToDo;
using dralaVia.Mobile.Views.Utils;
using System;
using dralaVia.Mobile.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TodoSummaryView : ContentPage, IFlowControl
    {
        public TodoSummaryView()
        {
            InitializeComponent();

            // The toolbar item calls ShowMenuItems on tap.
            ToolbarItem item = new ToolbarItem("Configurer", "ic_cog", ShowMenuItems) { AutomationId = "Configurer" };
            ToolbarItems.Add(item);
        }



        private bool tapLock;
        public bool TapLock
        {
            get => tapLock;
            set
            {
                // Skips the notification when the value does not change.
                if (tapLock == value)
                {
                    return;
                }

                tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private async void Contact_Tapped(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }
            // Set before the first await, so a second tap while the animation or push is in
            // progress finds the lock set and returns.
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new ToDoTabbedPage(ToDoType.Contact));
            // Reset once PushAsync completes, not when the user comes back from the pushed page.
            TapLock = false;
        }

        private async void Arret_Tapped(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new ToDoTabbedPage(ToDoType.PointDArret));
            TapLock = false;
        }
        private async void MarquaPiquetage_Tapped(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new ToDoTabbedPage(ToDoType.MarquagePiquetage));
            TapLock = false;
        }

        private void ShowMenuItems()
        {
            // Only shows the panel; this page has no code that hides it again.
            MenuItemsPanel.IsVisible = true;
        }

        private async void NavigateToControle_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new ControlesListView());
            TapLock = false;
        }
    }
}
