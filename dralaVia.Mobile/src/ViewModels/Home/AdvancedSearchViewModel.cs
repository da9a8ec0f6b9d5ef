/*
 * Backs an advanced search screen. AdvancedSearchViewModel loads account records from a service
 * resolved out of the application scope, turns them into sorted autocomplete lists and allows a
 * search only when the device is online. FilterViewModel holds the filter choices attached to
 * Search.Filter. Both FilterViewModel constructors call ConfigureFilter first, so the display
 * flags taken from settings are in place before the filter values are assigned and the default
 * type is picked. The setters for the filter values, and the one for CanDisplayTypeAffaireChoice,
 * also raise IsFiltered so that bound views recompute it.
 */
using belvaRix.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum.Filter;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Home
{
    public class AdvancedSearchViewModel : PageViewModelBase
    {
        /// <summary>
        /// Taken once at construction from the running application, so Application.Current must be
        /// an App when this view model is created.
        /// </summary>
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;
        /// <summary>
        /// Never assigned, so RefreshCache passes the default token, which never requests
        /// cancellation.
        /// </summary>
        private readonly CancellationToken _cancellationToken;
        public SearchViewModel Search { get; } = new SearchViewModel();
        /// <summary>
        /// Resolved from the scope on every access rather than stored.
        /// </summary>
        private IAffaireExterneService AffaireExterneService => _scope?.Resolve<IAffaireExterneService>();

        private IList<string> _allCp;
        public IList<string> AllCp
        {
            get => _allCp;
            set
            {
                // For lists, Equals compares references, so assigning a new list with the same
                // contents still raises PropertyChanged.
                if (Equals(_allCp, value)) return;

                _allCp = value;
                OnPropertyChanged(nameof(AllCp));
            }
        }

        private IList<string> _allRip;
        public IList<string> AllRip
        {
            get => _allRip;
            set
            {
                if (Equals(_allRip, value)) return;

                _allRip = value;
                OnPropertyChanged(nameof(AllRip));
            }
        }

        private IList<string> _allAffaireNum;
        public IList<string> AllAffaireNum
        {
            get => _allAffaireNum;
            set
            {
                if (Equals(_allAffaireNum, value)) return;

                _allAffaireNum = value;
                OnPropertyChanged(nameof(AllAffaireNum));
            }
        }

        private bool _canRefreshAutocomplete;
        public bool CanRefreshAutocomplete
        {
            get => _canRefreshAutocomplete;
            set
            {
                if (_canRefreshAutocomplete == value) return;
                _canRefreshAutocomplete = value;
                OnPropertyChanged(nameof(CanRefreshAutocomplete));
            }
        }

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                if (_isRefreshing == value) return;
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private string _message;
        public string Message
        {
            get => _message;
            set
            {
                // string.Equals compares ordinally and accepts null on either side.
                if (string.Equals(_message, value)) return;

                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        private bool _canSeeMoreFilters;
        public bool CanSeeMoreFilters
        {
            get => _canSeeMoreFilters;
            set
            {
                if (_canSeeMoreFilters == value)
                    return;

                _canSeeMoreFilters = value;
                OnPropertyChanged(nameof(CanSeeMoreFilters));
            }
        }

        public AdvancedSearchViewModel() : base()
        {
            Settings settings = Settings.Current;
            // Read once here; later changes to the setting do not reach this instance.
            CanSeeMoreFilters = settings.CanUseMoreFiltresRechercheAvancee;
            // Replaces the filter with one built by the parameterless constructor, so it starts
            // from the default values and the default type.
            Search.Filter = new FilterViewModel();
        }

        public async Task Initialize()
        {
            // Uses cached data where the service allows it, because no forced refresh is
            // requested.
            await RefreshCache(false);
        }

        /// <summary>
        /// Refills the three autocomplete lists. When CanSeeMoreFilters is true it returns at once
        /// and leaves the lists untouched.
        /// </summary>
        public async Task RefreshCache(bool forceRefresh)
        {
            if (CanSeeMoreFilters)
                return;

            try
            {
                IsRefreshing = true;
                // A forced refresh is requested only while connected. Offline, the flag is cleared
                // whatever the caller passed.
                if (!IsConnected)
                    forceRefresh = false;
                // Materialized once so the three queries below do not enumerate the service result
                // again.
                var list = (await AffaireExterneService.CompteGestion(_cancellationToken, forceRefresh)).ToArray();
                // Only records of the Reseau type with a non-empty name are kept, with duplicates
                // removed, then sorted. For example, Reseau names "B", "A", "B" and "" give ["A",
                // "B"].
                AllCp = list.Where(x => !string.IsNullOrEmpty(x.NomCA) && x.FkIdTypeDossier == (int)TypeDossierEnum.Reseau)
                            .Select(x => x.NomCA)
                            .Distinct()
                            .OrderBy(x => x).ToList();
                AllRip = list.Where(x => !string.IsNullOrEmpty(x.NomRIP) && x.FkIdTypeDossier == (int)TypeDossierEnum.Reseau)
                             .Select(x => x.NomRIP)
                             .Distinct()
                             .OrderBy(x => x).ToList();
                // Unlike the two lists above, no Distinct is applied, so a number that appears on
                // several records appears several times.
                AllAffaireNum = list.Where(x => !string.IsNullOrEmpty(x.NumeroIEP) && x.FkIdTypeDossier == (int)TypeDossierEnum.Reseau)
                                    .Select(x => x.NumeroIEP)
                                    .OrderBy(x => x).ToList();
                // True when at least one list came back empty. For example, if CP and RIP are
                // filled but no numbers were found, refreshing the autocomplete stays possible.
                CanRefreshAutocomplete = !AllCp.Any() || !AllRip.Any() || !AllAffaireNum.Any();
            }
            catch (System.Threading.Tasks.TaskCanceledException)
            {
                // Only a timeout is caught here. The lists keep their previous values, and any
                // other exception propagates after the finally block clears IsRefreshing.
                Message = "Délai expiré lors du rafraichissement.";
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Shows a warning when offline and returns the connection state, so callers only need to
        /// test the result.
        /// </summary>
        public bool CanSearch()
        {
            if (!IsConnected)
            {
                MessageBox.SetMessage(MessageType.Warning, "Connectez vous à internet avant de lancer la recherche.", false);
            }

            return IsConnected;
        }
    }

    /// <summary>
    /// Filter state used by the advanced search. The three Defaut constants are both the starting
    /// values and the baseline that IsFiltered compares against.
    /// </summary>
    public class FilterViewModel : PageViewModelBase, IAffaireFilter
    {

        private const WorkProgressReseau DefautWorkProgressReseau = WorkProgressReseau.EnCoursCommandeOuChantier;
        private const WorkUrgencyBranchement DefautWorkUrgencyBranchement = WorkUrgencyBranchement.Tous;
        private const NumberOfControl DefautNumberOfControl = NumberOfControl.Trois;

        private bool _canDisplayMyAffairesFiltre;
        public bool CanDisplayMyAffairesFiltre
        {
            get => _canDisplayMyAffairesFiltre;
            set
            {
                if (_canDisplayMyAffairesFiltre == value)
                    return;

                _canDisplayMyAffairesFiltre = value;
                OnPropertyChanged(nameof(CanDisplayMyAffairesFiltre));
            }
        }

        private bool _canDisplayControlesFiltre;
        public bool CanDisplayControlesFiltre
        {
            get => _canDisplayControlesFiltre;
            set
            {
                if (_canDisplayControlesFiltre == value)
                    return;

                _canDisplayControlesFiltre = value;
                OnPropertyChanged(nameof(CanDisplayControlesFiltre));
            }
        }

        private bool _canDisplayOngletReseau;
        public bool CanDisplayOngletReseau
        {
            get => _canDisplayOngletReseau;
            set
            {
                if (_canDisplayOngletReseau == value) return;

                _canDisplayOngletReseau = value;
                OnPropertyChanged(nameof(CanDisplayOngletReseau));
            }
        }

        private bool _canDisplayOngletBranchement;
        public bool CanDisplayOngletBranchement
        {
            get => _canDisplayOngletBranchement;
            set
            {
                if (_canDisplayOngletBranchement == value)
                    return;

                _canDisplayOngletBranchement = value;
                OnPropertyChanged(nameof(CanDisplayOngletBranchement));
            }
        }

        private bool _canDisplayTypeAffaireChoice;
        public bool CanDisplayTypeAffaireChoice
        {
            get => _canDisplayTypeAffaireChoice;
            set
            {
                if (_canDisplayTypeAffaireChoice == value)
                    return;

                _canDisplayTypeAffaireChoice = value;
                // Raised because IsFiltered reads this flag: when it is false, Type is ignored.
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(CanDisplayTypeAffaireChoice));
            }
        }

        /// <summary>
        /// Recomputed through the notification raised by the Type setter.
        /// </summary>
        public bool NoTypeAffaireChosen => Type == AffaireFilterType.AucunChoix;

        public FilterViewModel() : base()
        {
            ConfigureFilter();

            // The backing fields start at their default values, so these assignments raise change
            // notifications where they differ.
            OnlyMine = true;
            NumberOfControl = DefautNumberOfControl;
            WorkProgressReseau = DefautWorkProgressReseau;
            WorkUrgencyBranchement = DefautWorkUrgencyBranchement;

            //Condition pour eviter la pop-up de selection du type d'affaire par défaut
            if (CanDisplayTypeAffaireChoice)
            {
                // Reached only when both tabs are shown, because CanDisplayTypeAffaireChoice
                // requires both. Instructions is also the type that IsFiltered treats as
                // unfiltered.
                Type = AffaireFilterType.Instructions;
                return;
            }
            // Only one tab is shown, so the type is set to that tab. When neither tab is shown,
            // Type keeps its default enum value.
            if (CanDisplayOngletReseau)
            {
                Type = AffaireFilterType.Reseaux;
                return;
            }
            if (CanDisplayOngletBranchement)
            {
                Type = AffaireFilterType.Branchements;
                return;
            }
        }

        /// <summary>
        /// Copies the filter values from another filter, but the display flags come from the
        /// current settings, not from other. Type is copied as is, even if it does not match the
        /// tabs now displayed.
        /// </summary>
        public FilterViewModel(IAffaireFilter other) : base()
        {
            ConfigureFilter();

            OnlyMine = other.OnlyMine;
            NumberOfControl = other.NumberOfControl;
            WorkProgressReseau = other.WorkProgressReseau;
            WorkUrgencyBranchement = other.WorkUrgencyBranchement;
            Type = other.Type;
        }

        /// <summary>
        /// For example, an internal user with the Reseau tab but not the Branchement tab gets the
        /// "my affaires" filter and the controls filter, but no type choice.
        /// </summary>
        private void ConfigureFilter()
        {
            bool isInterne = Settings.Current.IsInterne;
            CanDisplayOngletReseau = Core.Configuration.Settings.Current.CanDisplayOngletReseau;
            CanDisplayOngletBranchement = Core.Configuration.Settings.Current.CanDisplayOngletBranchement;

            CanDisplayMyAffairesFiltre = isInterne;
            CanDisplayControlesFiltre = isInterne && CanDisplayOngletReseau;
            CanDisplayTypeAffaireChoice = CanDisplayOngletReseau && CanDisplayOngletBranchement;
        }


        /// <summary>
        /// Neither constructor sets this field, and IsFiltered does not read it, although its
        /// setter still raises IsFiltered.
        /// </summary>
        private WorkProgress _workProgress;
        /// <summary>
        /// A supprimer à partir du 4 février 2019
        /// </summary>
        [Obsolete("EPL-5598 A supprimer à partir du 4 février 2019")]
        public WorkProgress WorkProgress
        {
            get => _workProgress;
            set
            {
                if (_workProgress == value)
                    return;

                _workProgress = value;
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(WorkProgress));
            }
        }

        private WorkProgressReseau _workProgressReseau;
        public WorkProgressReseau WorkProgressReseau
        {
            get => _workProgressReseau;
            set
            {
                if (_workProgressReseau == value)
                    return;

                _workProgressReseau = value;
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(WorkProgressReseau));
            }
        }

        private WorkUrgencyBranchement _workUrgencyBranchement;
        public WorkUrgencyBranchement WorkUrgencyBranchement
        {
            get => _workUrgencyBranchement;
            set
            {
                if (_workUrgencyBranchement == value)
                    return;

                _workUrgencyBranchement = value;
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(WorkUrgencyBranchement));
            }
        }

        private bool _onlyMine;
        public bool OnlyMine
        {
            get => _onlyMine;
            set
            {
                if (_onlyMine == value)
                    return;

                _onlyMine = value;
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(OnlyMine));
            }
        }

        private NumberOfControl _numberOfControl;
        public NumberOfControl NumberOfControl
        {
            get => _numberOfControl;
            set
            {
                if (_numberOfControl == value)
                    return;

                _numberOfControl = value;
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(NumberOfControl));
            }
        }
        /// <summary>
        /// NoTypeAffaireChosen and IsFiltered both depend on Type, so both are raised before Type
        /// itself.
        /// </summary>
        private AffaireFilterType _type;
        public AffaireFilterType Type
        {
            get => _type;
            set
            {
                if (_type == value)
                    return;

                _type = value;
                OnPropertyChanged(nameof(NoTypeAffaireChosen));
                OnPropertyChanged(nameof(IsFiltered));
                OnPropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// True when any value differs from its baseline: OnlyMine off, a non-Instructions type
        /// while the type choice is shown, a changed progress or urgency, or a changed number of
        /// controls. For example, with all defaults and Type set to Instructions the result is
        /// false; setting Type to Reseaux while the type choice is shown makes it true.
        /// </summary>
        public bool IsFiltered
        {
            get
            {
                return
                    !OnlyMine
                    || (CanDisplayTypeAffaireChoice && Type != AffaireFilterType.Instructions)
                    || (WorkProgressReseau != DefautWorkProgressReseau
                        || WorkUrgencyBranchement != DefautWorkUrgencyBranchement)
                    || NumberOfControl != DefautNumberOfControl;
            }
        }

        /// <summary>
        /// A supprimer à partir du 4 février 2019
        /// </summary>
        [Obsolete("EPL-5598 A supprimer à partir du 4 février 2019")]
        public WorkProgressReseau WorkProgressReseauRetroCompat { get; }

        /// <summary>
        /// Lists every display flag and filter value on one line, including the obsolete members.
        /// The string ends with a trailing comma and space.
        /// </summary>
        public override string ToString()
        {
            return $"CanDisplayMyAffairesFiltre : {CanDisplayMyAffairesFiltre}, " +
                $"CanDisplayControlesFiltre : {CanDisplayControlesFiltre}, " +
                $"CanDisplayOngletReseau : {CanDisplayOngletReseau}, " +
                $"CanDisplayOngletBranchement: {CanDisplayOngletBranchement}, " +
                $"CanDisplayTypeAffaireChoice: {CanDisplayTypeAffaireChoice}, " +
                $"WorkProgress: {WorkProgress}, " +
                $"WorkProgressReseau: {WorkProgressReseau}, " +
                $"WorkUrgencyBranchement: {WorkUrgencyBranchement}, " +
                $"OnlyMine: {OnlyMine}, " +
                $"NumberOfControl: {NumberOfControl}, " +
                $"Type: {Type}, " +
                $"WorkProgressReseauRetroCompat: {WorkProgressReseauRetroCompat}, ";
        }
    }
}
