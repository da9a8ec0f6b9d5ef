using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Repository;
using belvaRix.Models;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.Affaires;
using dralaVia.Mobile.ViewModels.Notification;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Home
{
    /// <summary>
    /// Dashboard of the home page: the recently seen network affaires, or the connection affaires
    /// of a planned date (paged), and the counts of the "À traiter" tab.
    /// </summary>
    public class MainPageViewModel : PageViewModelBase
    {
        private const int PageSize = 20;

        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        private IAffaireService AffaireService => _scope?.Resolve<IAffaireService>();
        private IAffaireExterneService AffaireExterneService => _scope?.Resolve<IAffaireExterneService>();

        private ObservableCollection<object> _items;
        private TypeDossierEnum _typeAffaireSelected;
        private RelativeDate _selectedBranchementDate = RelativeDate.Today;
        private string _numeroContrat;
        private bool _isLoading;
        private bool _isLoadingMore;
        private bool _isInitialized;
        private bool _hasMoreBranchement;

        public MainPageViewModel()
        {
            // Network comes first when both kinds are allowed.
            _typeAffaireSelected = DisplayReseau || !DisplayBranchement ? TypeDossierEnum.Reseau : TypeDossierEnum.Branchement;
        }

        public NotificationViewModel NotificationViewModel { get; } = new NotificationViewModel();

        public bool DisplayReseau => Settings.Current.CanDisplayOngletReseau;

        public bool DisplayBranchement => Settings.Current.CanDisplayOngletBranchement;

        public IList<RelativeDate> BranchementDates { get; } = Enum.GetValues(typeof(RelativeDate)).Cast<RelativeDate>().ToList();

        public ObservableCollection<object> Items
        {
            get => _items;
            set { if (Equals(_items, value)) return; _items = value; OnPropertyChanged(); }
        }

        public object LastItem => Items?.LastOrDefault();

        public TypeDossierEnum TypeAffaireSelected
        {
            get => _typeAffaireSelected;
            set { if (_typeAffaireSelected == value) return; _typeAffaireSelected = value; OnPropertyChanged(); }
        }

        public RelativeDate SelectedBranchementDate
        {
            get => _selectedBranchementDate;
            set { if (_selectedBranchementDate == value) return; _selectedBranchementDate = value; OnPropertyChanged(); }
        }

        public string NumeroContrat
        {
            get => _numeroContrat;
            set { if (string.Equals(_numeroContrat, value, StringComparison.Ordinal)) return; _numeroContrat = value; OnPropertyChanged(); }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set { if (_isLoading == value) return; _isLoading = value; OnPropertyChanged(); }
        }

        public bool IsLoadingMore
        {
            get => _isLoadingMore;
            set { if (_isLoadingMore == value) return; _isLoadingMore = value; OnPropertyChanged(); }
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            set { if (_isInitialized == value) return; _isInitialized = value; OnPropertyChanged(); }
        }

        public Command Refresh => new Command(async () => await Initialize(true));

        /// <summary>
        /// Reloads the list of the selected kind from its first page, and the "À traiter" counts.
        /// isRefreshing keeps the pull-to-refresh indicator on during the load.
        /// </summary>
        public async Task Initialize(bool isRefreshing = false)
        {
            // A new load replaces any one still running.
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            var token = _cancellationTokenSource.Token;

            IsLoading = isRefreshing;
            try
            {
                var items = TypeAffaireSelected == TypeDossierEnum.Branchement
                    ? (await LoadBranchement(0, token)).Cast<object>().ToList()
                    : (await LoadReseau(token)).Cast<object>().ToList();

                if (token.IsCancellationRequested) return;

                _hasMoreBranchement = TypeAffaireSelected == TypeDossierEnum.Branchement && items.Count == PageSize;
                if (!items.Any()) items.Add(new EmptyModel());
                Items = new ObservableCollection<object>(items);
            }
            catch (TaskCanceledException)
            {
                return;
            }
            catch (ApiTimeoutException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
                Items = new ObservableCollection<object> { new EmptyModel() };
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
                Items = new ObservableCollection<object> { new EmptyModel() };
            }
            finally
            {
                if (!token.IsCancellationRequested)
                {
                    IsLoading = false;
                    IsInitialized = true;
                }
            }

            await NotificationViewModel.Initialize();
        }

        public async Task TypeDossierChanged()
        {
            // The loading frame shows while the other kind loads.
            Items = null;
            await Initialize();
        }

        /// <summary>
        /// Appends the next page of connection affaires; stops once a page comes back short.
        /// </summary>
        public async Task LoadMoreAffairesBranchement()
        {
            if (!_hasMoreBranchement || IsLoadingMore || Items == null) return;

            IsLoadingMore = true;
            var token = _cancellationTokenSource.Token;
            try
            {
                var skip = Items.OfType<AffaireJalonsViewModel>().Count();
                var page = await LoadBranchement(skip, token);
                if (token.IsCancellationRequested) return;

                _hasMoreBranchement = page.Count == PageSize;
                foreach (var item in page) Items.Add(item);
            }
            catch (TaskCanceledException) { }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
                _hasMoreBranchement = false;
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        private async Task<IList<AffairePartialViewModel>> LoadReseau(CancellationToken token)
        {
            var affaires = await AffaireService.LastSeenAffaires(null, token);
            return affaires?.Select(a => new AffairePartialViewModel(a)).ToList() ?? new List<AffairePartialViewModel>();
        }

        private async Task<IList<AffaireJalonsViewModel>> LoadBranchement(int skip, CancellationToken token)
        {
            var date = ToDate(SelectedBranchementDate, DateTime.Today);
            var affaires = await AffaireExterneService.Branchement(token, date, NumeroContrat, skip, PageSize);
            return affaires?.Select(a => new AffaireJalonsViewModel(a, JalonsRangeEnum.J4ToJ7)).ToList() ?? new List<AffaireJalonsViewModel>();
        }

        /// <summary>
        /// Counts working days (Monday to Friday) from today: Yesterday is the last working day
        /// before today, DPlus2 the second working day after it.
        /// </summary>
        public static DateTime ToDate(RelativeDate relativeDate, DateTime today)
        {
            int offset;
            switch (relativeDate)
            {
                case RelativeDate.DMinus2: offset = -2; break;
                case RelativeDate.Yesterday: offset = -1; break;
                case RelativeDate.Tomorrow: offset = 1; break;
                case RelativeDate.DPlus2: offset = 2; break;
                case RelativeDate.DPlus3: offset = 3; break;
                default: return today;
            }

            var step = Math.Sign(offset);
            var date = today;
            for (var remaining = Math.Abs(offset); remaining > 0;)
            {
                date = date.AddDays(step);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday) remaining--;
            }

            return date;
        }
    }
}
