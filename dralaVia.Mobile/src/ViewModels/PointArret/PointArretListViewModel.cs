using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Models;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.ToDo;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.PointArret
{
    /// <summary>
    /// The points d'arrêt of an affaire ("Points d'arrêt" tab), still open ones first.
    /// </summary>
    public class PointArretListViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private ObservableCollection<ToDoItemViewModel> _allPointArret = new ObservableCollection<ToDoItemViewModel>();
        private bool _isRefreshing;

        public PointArretListViewModel(int affaireId, TypeDossierEnum typeDossier)
        {
            AffaireId = affaireId;
            TypeDossier = typeDossier;
        }

        public int? AffaireId { get; }

        public TypeDossierEnum TypeDossier { get; }

        public ObservableCollection<ToDoItemViewModel> AllPointArret
        {
            get => _allPointArret;
            set { if (Equals(_allPointArret, value)) return; _allPointArret = value; OnPropertyChanged(); OnPropertyChanged(nameof(ItemsCountText)); }
        }

        public string ItemsCountText => $"{AllPointArret?.Count ?? 0} point(s) d'arrêt";

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set { if (_isRefreshing == value) return; _isRefreshing = value; OnPropertyChanged(); }
        }

        public Command RefreshCommand => new Command(async () => await Initialize());

        public async Task Initialize()
        {
            if (IsRefreshing || !AffaireId.HasValue) return;

            IsRefreshing = true;
            try
            {
                var pointArrets = await _scope.Resolve<PointArretService>().AffaireAsync(AffaireId.Value, _cancellationTokenSource.Token);
                if (pointArrets == null)
                {
                    MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
                    return;
                }

                AllPointArret = new ObservableCollection<ToDoItemViewModel>(pointArrets
                    .Select(x => new ToDoItemViewModel(x))
                    .OrderBy(x => x.IsResolved)
                    .ThenByDescending(x => x.Date));
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
