using dralaVia.Mobile.Models.Documents;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.Documents
{
    /// <summary>
    /// Header of a folder in the sectioned document lists: its title and how many files it holds.
    /// </summary>
    public class DocumentFolderHeaderView : StackLayout
    {
        public DocumentFolderHeaderView(DocumentDetailsFolder folder)
        {
            Padding = new Thickness(15, 10, 10, 5);
            Spacing = 0;

            if (!string.IsNullOrEmpty(folder.Title))
            {
                Children.Add(new Label
                {
                    Text = folder.Title,
                    FontSize = 17,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#212121"),
                    LineBreakMode = LineBreakMode.WordWrap
                });
            }

            Children.Add(new Label
            {
                Text = folder.FilesCount == 0 ? "Aucun fichier" : folder.FilesCount + (folder.FilesCount > 1 ? " fichiers" : " fichier"),
                FontSize = 14,
                TextColor = Color.FromHex("#666666")
            });
        }
    }
}
