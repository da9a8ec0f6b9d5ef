using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.Documents.Branchement
{
    /// <summary>
    /// Tile of one photo of the connection album: the thumbnail (fetched when tapped), its type
    /// and name, a mark while it waits to be sent, and a delete button when the user may delete
    /// it (the album's delete command, given the photo).
    /// </summary>
    public class RemotePhotoBranchementView : ContentView
    {
        public RemotePhotoBranchementView(BranchementPieceJointeViewModel photo)
        {
            BindingContext = photo;

            var subTitle = new Label { FontSize = 11, HorizontalTextAlignment = TextAlignment.Center, WidthRequest = 110 };
            subTitle.SetBinding(Label.TextProperty, nameof(RemoteFileViewModel.SubTitle));

            var pending = new Label { Text = "En attente d'envoi", FontSize = 11, TextColor = Color.OrangeRed, HorizontalTextAlignment = TextAlignment.Center };
            pending.SetBinding(IsVisibleProperty, nameof(RemoteFileViewModel.ToUpload));

            var delete = new Button { Text = "Supprimer", FontSize = 11, CommandParameter = photo };
            delete.SetBinding(Button.CommandProperty, nameof(RemoteFileViewModel.DeleteCommand));
            delete.SetBinding(IsVisibleProperty, nameof(RemoteFileViewModel.IsDeletable));

            Content = new StackLayout
            {
                Spacing = 2,
                HorizontalOptions = LayoutOptions.Center,
                Children = { new AffairePhoto(), subTitle, pending, delete }
            };
        }
    }
}
