using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Commandes
{
    /// <summary>
    /// Versions of one dematerialised order: the order itself then its amendments, each with its
    /// signed document.
    /// </summary>
    public class CommandeHistoriqueViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly int _affaireId;
        private readonly string _numCommande;

        private IAffaireExterneService AffaireExterneService => _scope?.Resolve<IAffaireExterneService>();

        private IList<AvenantFileViewModel> _avenants;

        public CommandeHistoriqueViewModel(int affaireId, string numCommande)
        {
            _affaireId = affaireId;
            _numCommande = numCommande;
        }

        public IList<AvenantFileViewModel> Avenants
        {
            get => _avenants;
            set { if (Equals(_avenants, value)) return; _avenants = value; OnPropertyChanged(); }
        }

        public async Task Initialize()
        {
            IsBusy = true;
            try
            {
                var result = await AffaireExterneService.Commandes(_affaireId, false, _cancellationTokenSource.Token);
                var commandes = result?.Commandes?.Where(c => c.NumCommande == _numCommande).ToList();
                if (commandes == null) return;

                var versions = commandes.Where(c => c.MasterCommande != null).Select(c => c.MasterCommande)
                    .Concat(commandes.SelectMany(c => c.Avenants ?? new List<belvaRix.Contracts.Api.ApiAffaireCommandHistoDetail>()).OrderBy(a => a.NumAvenant));

                Avenants = versions.Select(v => new AvenantFileViewModel(v, _numCommande)).ToList();
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
