using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Commandes
{
    /// <summary>
    /// Orders of an affaire for the order pages: the dematerialised orders (all, or those of one
    /// workflow step), or the basic information of every order.
    /// </summary>
    public class CommandesViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly int _affaireId;
        private readonly int? _etapeKey;

        private IAffaireExterneService AffaireExterneService => _scope?.Resolve<IAffaireExterneService>();

        private IList<ApiAffaireCommande> _commandes;
        private IList<CommandeBasicInfo> _commandesInfos;
        private string _emptyMessage;

        public CommandesViewModel(int affaireId, int? etapeKey = null)
        {
            _affaireId = affaireId;
            _etapeKey = etapeKey;
        }

        public IList<ApiAffaireCommande> Commandes
        {
            get => _commandes;
            set { if (Equals(_commandes, value)) return; _commandes = value; OnPropertyChanged(); }
        }

        public IList<CommandeBasicInfo> CommandesInfos
        {
            get => _commandesInfos;
            set { if (Equals(_commandesInfos, value)) return; _commandesInfos = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Shown when there is nothing to list.
        /// </summary>
        public string EmptyMessage
        {
            get => _emptyMessage;
            set { if (string.Equals(_emptyMessage, value)) return; _emptyMessage = value; OnPropertyChanged(); }
        }

        public Command RefreshCommandes => new Command(async () => await LoadCommandes(true));

        public Command RefreshCommandesInfos => new Command(async () => await LoadCommandesInfos(true));

        public async Task LoadCommandes(bool force)
        {
            await Run(async token =>
            {
                var result = await AffaireExterneService.Commandes(_affaireId, force, token);
                Commandes = result?.Commandes?
                    .Where(c => _etapeKey == null || c.WorkflowEtapeId == _etapeKey.Value)
                    .OrderBy(c => c.NumCommande)
                    .ToList() ?? new List<ApiAffaireCommande>();
                EmptyMessage = Commandes.Any() ? null : "Aucune commande dématérialisée sur cette affaire.";
            });
        }

        public async Task LoadCommandesInfos(bool force)
        {
            await Run(async token =>
            {
                var result = await AffaireExterneService.CommandesInfos(_affaireId, force, token);
                CommandesInfos = result?.CommandesInfos?.OrderBy(c => c.NumeroCommande).ToList() ?? new List<CommandeBasicInfo>();
                EmptyMessage = CommandesInfos.Any() ? null : "Aucune commande sur cette affaire.";
            });
        }

        private async Task Run(System.Func<CancellationToken, Task> load)
        {
            IsBusy = true;
            try
            {
                await load(_cancellationTokenSource.Token);
            }
            catch (TaskCanceledException) { }
            catch (ApiTimeoutException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
            }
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
