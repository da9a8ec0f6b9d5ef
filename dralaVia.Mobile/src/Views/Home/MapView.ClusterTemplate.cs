/*
 * Builds the row template for affaires listed in a map cluster: each row is a zero-margin
 * AffaireListItemTemplate in a ViewCell, with taps routed to AffaireInCluster_OnTapped.
 */
using dralaVia.Mobile.Views.Affaires;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.Home
{
    public partial class MapView : ContentPageBase
    {
        private DataTemplate CreateAffaireInClusterTemplate()
        {
            // The factory runs once per created cell, so every row gets its own tap recognizer and
            // item view rather than sharing one.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += AffaireInCluster_OnTapped;

                var itemTemplate = new AffaireListItemTemplate
                {
                    Margin = new Thickness(0)
                };
                itemTemplate.GestureRecognizers.Add(tapGesture);

                return new ViewCell { View = itemTemplate };
            });
        }
    }
}
