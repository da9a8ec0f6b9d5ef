/*
 * Builds a page whose view model is initialized with the affaire id and commande number, then
 * bound as its data source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Commandes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommandeInfoDetailsView : ContentPage
	{
		public CommandeInfoDetailsView (int affaireId, string numeroCommande)
		{
			InitializeComponent();

            var viewModel = new ViewModels.Commandes.CommandeInfoDetailsViewModel();
            viewModel.Initialize(affaireId, numeroCommande);
            // Set after Initialize, so bindings first read the initialized view model.
            BindingContext = viewModel;
		}
	}
}
