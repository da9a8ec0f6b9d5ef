/*
 * Shows a card whose two tap handlers play a tap animation on the tapped view, then raise an event
 * carrying the card's view model so a parent can open a map or directions. Taps are ignored unless
 * BindingContext is an AffairePartialViewModel.
 */
using System;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Affaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AffaireCardGps : Grid
    {
        /// <summary>
        /// Subscribers receive the tapped view as sender and the bound view model as the argument.
        /// </summary>
        public event EventHandler<AffairePartialViewModel> ClickOpenMap;
        public event EventHandler<AffairePartialViewModel> ClickOpenDirection;

        public AffaireCardGps()
        {
            InitializeComponent();
        }

        private async void DirectionPin_OnTapped(object sender, EventArgs e)
        {
            if (BindingContext is AffairePartialViewModel vm)
            {
                // The event is raised only after the animation has finished.
                await AnimationHelper.TapButtonAnimation(sender);
                ClickOpenDirection?.Invoke(sender, vm);
            }
        }

        private async void MapPin_OnTapped(object sender, EventArgs e)
        {
            if (BindingContext is AffairePartialViewModel vm)
            {
                await AnimationHelper.TapButtonAnimation(sender);
                ClickOpenMap?.Invoke(sender, vm);
            }
        }
    }
}
