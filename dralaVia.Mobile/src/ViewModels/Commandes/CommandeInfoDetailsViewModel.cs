using Autofac;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Commandes
{
    /// <summary>
    /// Details of one order, read from the orders' information already fetched for the list.
    /// </summary>
    public class CommandeInfoDetailsViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;

        private ICommandeBasicInfo _commande;

        public ICommandeBasicInfo Commande
        {
            get => _commande;
            set { if (Equals(_commande, value)) return; _commande = value; OnPropertyChanged(); }
        }

        public void Initialize(int affaireId, string numeroCommande)
        {
            Commande = _scope.Resolve<IAffaireExterneService>().CommandeInfoFromCache(affaireId, numeroCommande);
        }
    }
}
