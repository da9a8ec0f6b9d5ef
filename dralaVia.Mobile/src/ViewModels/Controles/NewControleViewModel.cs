using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Controles
{
    /// <summary>
    /// The three steps that start a site inspection on an affaire: its label; the contractor
    /// inspected (among those the affaire's configuration allows) and the tranche; the gamme (among
    /// those of the affaire's kind the contractor may be inspected on) and the level (among those
    /// of the gamme the user is allowed: N1, N2, VPS).
    /// </summary>
    public class NewControleViewModel : PageViewModelBase
    {
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private IAffaire _affaire;
        private List<IControleChantierConfiguration> _configurations = new List<IControleChantierConfiguration>();
        private List<IGammeControle> _allGammes = new List<IGammeControle>();
        private string _selectedContributor;
        private List<PickerItem<string>> _contributors = new List<PickerItem<string>>();
        private List<PickerItem<int>> _tranches = new List<PickerItem<int>>();
        private List<PickerItem<int>> _gammes = new List<PickerItem<int>>();
        private List<PickerItem<int>> _levels = new List<PickerItem<int>>();
        private bool _isStep3Valid;

        private ILifetimeScope Scope => ((App) Application.Current).ApplicationScope;

        public ControleChantierStarterViewModel ControleChantierStarterViewModel { get; private set; } = new ControleChantierStarterViewModel();

        /// <summary>
        /// Loads the affaire, its configuration and the gammes once; coming back to the first step
        /// keeps the choices made.
        /// </summary>
        public async Task Initialize(int affaireId)
        {
            if (_affaire != null && _affaire.Id == affaireId)
                return;

            try
            {
                IsBusy = true;
                var affaire = await Scope.Resolve<IAffaireService>().OneAsync(affaireId, _cancellationTokenSource.Token);
                var configuration = await Scope.Resolve<ControleChantiersService>().ConfigurationAsyncV2(affaireId, _cancellationTokenSource.Token);
                var gammes = await Scope.Resolve<GammeControleService>().AllAsync(false, _cancellationTokenSource.Token);

                _affaire = affaire;
                _configurations = configuration?.Items?.ToList() ?? new List<IControleChantierConfiguration>();
                _allGammes = gammes?.Where(a => a != null).ToList() ?? new List<IGammeControle>();
                ControleChantierStarterViewModel = new ControleChantierStarterViewModel(
                    new ControleChantierControle { FkIdAffaire = affaireId, Libelle = ControleChantierStarterViewModel.Libelle }, affaire)
                {
                    Id = int.MinValue
                };
                OnPropertyChanged(nameof(ControleChantierStarterViewModel));

                Contributors = _configurations
                    .Select(a => new PickerItem<string>(a.Id, string.IsNullOrWhiteSpace(a.Entreprise) ? a.NomPrenom : a.Entreprise))
                    .ToList();
                if (!Contributors.Any())
                {
                    MessageBox.SetMessage(MessageType.Warning, "Aucun prestataire ne peut être contrôlé sur cette affaire.");
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
                MessageBox.SetMessage(MessageType.Warning, "Impossible de récupérer la configuration des contrôles de l'affaire.");
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Etape 2 : prestataire et tranche

        public List<PickerItem<string>> Contributors
        {
            get => _contributors;
            private set
            {
                _contributors = value;
                OnPropertyChanged();
            }
        }

        public string SelectedContributor
        {
            get => _selectedContributor;
            set
            {
                if (string.Equals(_selectedContributor, value)) return;
                _selectedContributor = value;
                OnPropertyChanged();
            }
        }

        private IControleChantierConfiguration SelectedConfiguration => _configurations.FirstOrDefault(a => a.Id == SelectedContributor);

        /// <summary>
        /// A new contractor brings its tranches and gammes; the tranche, gamme and level chosen
        /// before are dropped.
        /// </summary>
        public void ContributorSelected()
        {
            var configuration = SelectedConfiguration;
            var starter = ControleChantierStarterViewModel;
            starter.Entreprise = configuration?.Id;
            starter.EntrepriseString = configuration == null ? null : string.IsNullOrWhiteSpace(configuration.Entreprise) ? configuration.NomPrenom : configuration.Entreprise;
            starter.TypePrestation = configuration?.TypeLiaison ?? 0;
            starter.Tranche = 0;
            starter.IdGamme = 0;
            starter.Niveau = 0;

            Tranches = (configuration?.Tranches ?? new Dictionary<int, string>())
                .Select(a => new PickerItem<int>(a.Key, a.Value))
                .ToList();
            Gammes = GammesFor(configuration);
            Levels = new List<PickerItem<int>>();
            OnStepsChanged();
        }

        public List<PickerItem<int>> Tranches
        {
            get => _tranches;
            private set
            {
                _tranches = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsTranchesVisible));
            }
        }

        public bool IsTranchesVisible => Tranches.Any();

        public void TrancheSelected()
        {
            OnStepsChanged();
        }

        /// <summary>
        /// A contractor is chosen and, when the affaire has tranches, one of them.
        /// </summary>
        public bool IsStep2Valid => SelectedConfiguration != null
                                    && (!IsTranchesVisible || Tranches.Any(a => a.Key == ControleChantierStarterViewModel.Tranche));

        #endregion

        #region Etape 3 : gamme et niveau

        public List<PickerItem<int>> Gammes
        {
            get => _gammes;
            private set
            {
                _gammes = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Active gammes of the affaire's kind, among those the contractor may be inspected on
        /// (all when the configuration names none).
        /// </summary>
        private List<PickerItem<int>> GammesFor(IControleChantierConfiguration configuration)
        {
            if (configuration == null)
                return new List<PickerItem<int>>();

            var available = configuration.GetAvailableGammes() ?? new List<int>();
            var typeDossier = _affaire?.TypeDossier ?? 0;
            return _allGammes
                .Where(a => a.IsActive)
                .Where(a => (a.MaskTypeDossier & typeDossier) != 0)
                .Where(a => !available.Any() || available.Contains(a.Id))
                .Select(a => new PickerItem<int>(a.Id, a.Nom))
                .ToList();
        }

        public void GammeSelected()
        {
            var gamme = _allGammes.FirstOrDefault(a => a.Id == ControleChantierStarterViewModel.IdGamme);
            ControleChantierStarterViewModel.Niveau = 0;
            Levels = (gamme?.AvailableLevels ?? new List<int>())
                .Where(UserCanDoLevel)
                .Select(a => new PickerItem<int>(a, LevelLabel(a)))
                .ToList();
            // A single level is taken at once.
            if (Levels.Count == 1)
                ControleChantierStarterViewModel.Niveau = Levels[0].Key;
            OnStepsChanged();
        }

        private static bool UserCanDoLevel(int niveau)
        {
            switch (niveau)
            {
                case 1: return Settings.Current.CanDoControleNiveau1;
                case 2: return Settings.Current.CanDoControleNiveau2;
                case 3: return Settings.Current.CanDoControleNiveauVPS;
                default: return false;
            }
        }

        private static string LevelLabel(int niveau) => niveau == 3 ? "VPS" : $"Niveau {niveau}";

        public List<PickerItem<int>> Levels
        {
            get => _levels;
            private set
            {
                _levels = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsLevelsVisible));
            }
        }

        public bool IsLevelsVisible => Levels.Count > 1;

        public bool IsStep3Valid
        {
            get => _isStep3Valid;
            private set
            {
                if (_isStep3Valid == value) return;
                _isStep3Valid = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The gamme and a level the user is allowed are chosen (and the steps before are valid).
        /// </summary>
        public bool CanCreateControle()
        {
            var starter = ControleChantierStarterViewModel;
            IsStep3Valid = IsStep2Valid
                           && Gammes.Any(a => a.Key == starter.IdGamme)
                           && Levels.Any(a => a.Key == starter.Niveau);
            return IsStep3Valid;
        }

        #endregion

        private void OnStepsChanged()
        {
            OnPropertyChanged(nameof(IsStep2Valid));
            CanCreateControle();
        }
    }
}
