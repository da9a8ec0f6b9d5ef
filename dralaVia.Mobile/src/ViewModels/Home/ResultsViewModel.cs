using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.ViewModels.Affaires;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Home
{
    /// <summary>
    /// Results of an advanced search, fetched page by page from the server as the list scrolls.
    /// The search works online only.
    /// </summary>
    public class ResultsViewModel : PageViewModelBase
    {
        private const int PageSize = 20;

        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private IAffaireExterneService AffaireExterneService => _scope?.Resolve<IAffaireExterneService>();

        private SearchViewModel _search;
        private bool _hasMore = true;
        private string _message;
        private bool _isRefreshing;

        public ObservableCollection<AffairePartialViewModel> Results { get; } = new ObservableCollection<AffairePartialViewModel>();

        public AffairePartialViewModel LastItem => Results.LastOrDefault();

        public string Message
        {
            get => _message;
            set { if (string.Equals(_message, value, StringComparison.Ordinal)) return; _message = value; OnPropertyChanged(); }
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set { if (_isRefreshing == value) return; _isRefreshing = value; OnPropertyChanged(); }
        }

        public void Initialize(SearchViewModel search)
        {
            _search = search;
            _hasMore = true;
            Results.Clear();
            Message = null;
        }

        /// <summary>
        /// Fetches the page after the results already shown; does nothing once a short page has
        /// shown the end of the results.
        /// </summary>
        public async Task LoadMore()
        {
            if (_search == null || !_hasMore || IsRefreshing) return;

            if (!IsConnected)
            {
                Message = "Connectez vous à internet avant de lancer la recherche.";
                return;
            }

            IsRefreshing = true;
            try
            {
                var page = (await AffaireExterneService.Search(_cancellationTokenSource.Token, _search, _search.Filter, Results.Count, PageSize))?.ToList();
                _hasMore = page != null && page.Count == PageSize;
                foreach (var affaire in page ?? Enumerable.Empty<belvaRix.Contracts.Interfaces.IAffairePartial>())
                {
                    Results.Add(new AffairePartialViewModel(affaire));
                }

                Message = Results.Any() ? null : "Aucune affaire ne correspond à votre recherche.";
            }
            catch (TaskCanceledException) { }
            catch (ApiTimeoutException)
            {
                Message = "Temps d'attente du serveur dépassé.";
            }
            catch (ApiException)
            {
                Message = "Erreur de communication avec le serveur..";
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
