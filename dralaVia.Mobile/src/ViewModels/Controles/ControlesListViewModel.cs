/*
 * Loads inspection records either for one affaire (when the id is non-zero) or as a to-do list
 * across affaires, and turns them into view models grouped by status for binding. Initialize
 * stores the id and starts a load. The public LoadInspections first pushes pending changes, then
 * GetInspectionsFromApi fetches the gammes, the affaire or affaires and the records. The private
 * LoadInspections overload then joins records to gammes and affaires and builds the flat and
 * grouped lists. Every service call shares one cancellation token source, and an API failure shows
 * a warning and leaves the current lists untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Controles
{
    public class ControlesListViewModel : PageViewModelBase
    {
        /// <summary>
        /// Read from the running App when the view model is constructed, so Application.Current
        /// must already be the App at that point.
        /// </summary>
        private readonly Autofac.ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;

        /// <summary>
        /// Once cancellation is requested, GetInspectionsFromApi returns null and no list is
        /// replaced.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set by Initialize; 0 selects the to-do list mode, any other value selects that single
        /// affaire.
        /// </summary>
        private int _affaireId;
        /// <summary>
        /// Cached between loads; refetched only when still null or on a forced refresh.
        /// </summary>
        private IList<IGammeControle> _gammes;
        private bool _isAffaire;
        private IAffaire _affaire;
        private IAffaire[] _affaires;
        private bool _isLoading;

        private bool _canCreateControl;
        private IList<ControleViewModel> _controles;
        private List<Grouping<ControleGroupViewModel, ControleViewModel>> _groupedControles;
        /// <summary>
        /// Source for the intervenant Id-to-name lookup: the single affaire's intervenants, or
        /// those of every fetched affaire in list mode.
        /// </summary>
        private IReadOnlyList<IIntervenantAffaire> _prestatairesMapping;
        public bool IsAffaire
        {
            get => _isAffaire; private set
            {
                if (_isAffaire == value) return;
                _isAffaire = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each of these three properties resolves its service from the scope on every access.
        /// </summary>
        private IAffaireService AffairesService => _scope?.Resolve<IAffaireService>();
        private ControleChantiersService ControlesService => _scope.Resolve<ControleChantiersService>();
        private GammeControleService GammesService => _scope.Resolve<GammeControleService>();

        public IAffaire Affaire
        {
            get => _affaire; private set
            {
                if (Equals(_affaire, value)) return;
                _affaire = value;
                OnPropertyChanged();
            }
        }

        public IAffaire[] Affaires
        {
            get => _affaires;
            private set
            {
                if (Equals(_affaires, value)) return;
                _affaires = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new Command is built on each get; running it reloads with forceRefresh true, which
        /// also refetches the gammes.
        /// </summary>
        public Command RefreshCommand => new Command(async () => await LoadInspections(forceRefresh: true));

        public bool IsLoading { get => _isLoading; set { if (_isLoading == value) return; _isLoading = value; OnPropertyChanged(); } }

        public bool CanCreateControl
        {
            get => _canCreateControl; set
            {
                if (_canCreateControl == value) return;
                _canCreateControl = value;
                OnPropertyChanged();
            }
        }

        public IList<ControleViewModel> Controles { get => _controles; set { if (Equals(_controles, value)) return; _controles = value; OnPropertyChanged(); } }

        public List<Grouping<ControleGroupViewModel, ControleViewModel>> GroupedControles
        {
            get => _groupedControles;
            set
            {
                if (Equals(_groupedControles, value)) return;
                _groupedControles = value;
                OnPropertyChanged();
            }
        }

        public IReadOnlyList<IIntervenantAffaire> PrestatairesMapping
        {
            get => _prestatairesMapping;
            set
            {
                if (Equals(_prestatairesMapping, value)) return;
                _prestatairesMapping = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// For example, Initialize(0) loads the to-do list across affaires, and Initialize(42)
        /// loads affaire 42 and its records.
        /// </summary>
        public async Task Initialize(int affaireId)
        {
            _affaireId = affaireId;
            IsAffaire = affaireId != 0;

            IsLoading = true;

            await LoadInspections(forceRefresh: false);
        }

        public async Task LoadInspections(bool forceRefresh)
        {
            // Pending items are sent before the fetch starts.
            await ControlesService.PushPending(_cancellationTokenSource.Token);
            var result = await GetInspectionsFromApi(forceRefresh);

            // A null result or a missing Affaire in affaire mode ends the load here. Controles and
            // GroupedControles keep their previous contents, and the Affaire.CanDoControleChantier
            // read below is skipped.
            if (result == null || IsAffaire && Affaire == null)
            {
                if (forceRefresh) await Task.Delay(100);

                IsLoading = false;
                return;
            }

            // Always false in list mode.
            CanCreateControl = IsAffaire && Affaire.CanDoControleChantier;

            // Reuses the sequence when it is already an array instead of copying it.
            var valuesResults = result as IControleChantierControle[] ?? result.ToArray();
            // An empty result replaces the previous Controles and GroupedControles with empty
            // lists.
            LoadInspections(valuesResults);


            if (forceRefresh) await Task.Delay(100);

            IsLoading = false;
        }

        private async Task<IEnumerable<IControleChantierControle>> GetInspectionsFromApi(bool forceRefresh)
        {
            IEnumerable<IControleChantierControle> controles;

            try
            {
                if (_gammes == null || forceRefresh)
                {
                    var result = await GammesService.AllAsync(forceRefresh: forceRefresh, _cancellationTokenSource.Token);
                    _gammes = result?.ToList();
                }

                if (IsAffaire)
                {
                    // Assigned even when null, which makes the caller stop before building lists.
                    Affaire = await AffairesService.OneAsync(_affaireId, _cancellationTokenSource.Token);
                    PrestatairesMapping = Affaire?.IntervenantsAffaire;
                    var result = await ControlesService.AffaireAsyncV2(_affaireId, _cancellationTokenSource.Token);
                    controles = result;
                }
                else
                {
                    var result = await ControlesService.ToDo(_cancellationTokenSource.Token);
                    // This order only shapes the flat Controles list, because each group is
                    // re-sorted later.
                    controles = result.OrderBy(a => a.FkIdAffaire).ToArray();

                    Affaires = await GetAffaires(controles);
                    // Null when GetAffaires returned null.
                    PrestatairesMapping = Affaires?.SelectMany(x => x.IntervenantsAffaire).ToArray();
                }

            }
            catch (TaskCanceledException) { return null; }
            catch (ApiTimeoutException)
            {
                // Both API errors show a warning and return null, which the caller treats as a
                // failed load.
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
                return null;
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
                return null;
            }

            // A cancellation that arrives after every call has finished still discards the fetched
            // records.
            if (_cancellationTokenSource.Token.IsCancellationRequested) return null;

            return controles;
        }

        private void LoadInspections(IEnumerable<IControleChantierControle> controles)
        {
            var controleViewModels = new List<ControleViewModel>();

            var serviceProviders = GenerateServiceProviders();
            var gammeMapping = GenerateGammeMapping();
            // Without gammes, no record can be matched, so the method returns before replacing
            // Controles or GroupedControles.
            if (_gammes is null) return;

            foreach (var chantierControle in controles)
            {
                // A record whose gamme id is absent from _gammes is dropped. For example,
                // FkIdGammeControle 7 with gamme ids {3, 5} yields no view model.
                var controle = _gammes
                    .Where(x => !(x is null))
                    .FirstOrDefault(x => x.Id == chantierControle.FkIdGammeControle);

                if (controle != null)
                {
                    // In list mode this is null when GetAffaires failed or did not return that
                    // affaire.
                    var affaire = IsAffaire
                        ? Affaire
                        : Affaires?.FirstOrDefault(x => x.Id == chantierControle.FkIdAffaire);

                    controleViewModels.Add(new ControleViewModel(controle, chantierControle, serviceProviders, gammeMapping, affaire));
                }

            }

            Controles = controleViewModels;


            // Groups by Status and keys each group with a group view model built from its first
            // item. Groups are ordered by Key.Order, and within a group items with a higher
            // SyncStatus come first, then earlier Date.
            GroupedControles = controleViewModels
                .GroupBy(x => x.Status)
                .Select(x => new Grouping<ControleGroupViewModel, ControleViewModel>(new ControleGroupViewModel(x.First()), x.OrderByDescending(y => y.SyncStatus)
                                                                                                                                                     .ThenBy(y => y.Date)))
                .OrderBy(x => x.Key.Order)
                .ToList();
        }

        /// <summary>
        /// Maps each intervenant Id to its Entreprise, falling back to NomPrenom when Entreprise is
        /// blank. A duplicate Id keeps the last value.
        /// </summary>
        private Dictionary<string, string> GenerateServiceProviders()
        {
            var lookup = new Dictionary<string, string>();
            foreach (var prestataireAffaire in PrestatairesMapping ?? Array.Empty<IIntervenantAffaire>())
            {
                var value = !string.IsNullOrWhiteSpace(prestataireAffaire.Entreprise) ? prestataireAffaire.Entreprise : prestataireAffaire.NomPrenom;
                lookup[prestataireAffaire.Id] = value;
            }

            return lookup;
        }

        private async Task<IAffaire[]> GetAffaires(IEnumerable<IControleChantierControle> controles)
        {
            // Each affaire is requested once, however many records refer to it.
            var ids = controles.Select(a => a.FkIdAffaire).Distinct().ToArray();

            IAffaire[] affaires = null;

            try
            {
                // Any failure makes this method return null rather than throw, so records still
                // load with a null affaire each.
                var result = await AffairesService.MultipleAsync(ids, _cancellationTokenSource.Token);
                affaires = result?.ToArray();
            }
            catch (TaskCanceledException) { return affaires; }
            catch (Exception) { }

            return affaires;
        }

        /// <summary>
        /// Builds the gamme Id-to-Nom map, skipping null entries. ToDictionary throws if two gammes
        /// share an Id.
        /// </summary>
        private Dictionary<int, string> GenerateGammeMapping()
        {
            return _gammes != null
                ? _gammes
                    .Where(x => !(x is null))
                    .ToDictionary(x => x.Id, x => x.Nom)
                : new Dictionary<int, string>();
        }
    }
}
