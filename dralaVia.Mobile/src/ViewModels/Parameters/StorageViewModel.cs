/*
 * Lists each affaire with the size of its downloaded files and lets the user delete files, remove
 * affaires, schedule downloads, and filter or sort the list. Initialize first stores real sizes
 * for downloaded pieces jointes and affaire files whose stored size is invalid. It then builds one
 * item per affaire from totals given by six file services. Each action works per affaire id
 * through FileSyncManager and IAffaireService, updates the items, and calls Refresh so the base
 * class reapplies its filter and sort. Ordering and filtering keep a pending copy bound to the
 * screen and a committed copy: Validate commits and applies the pending values, and Cancel
 * restores the committed ones.
 */
using System;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.Configuration;
using System.Linq;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Interfaces;
using Autofac;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Parameters
{
    /// <summary>
    /// Relies on the base class for Items, FilteredItems, selection, AddItem and RemoveItem, and
    /// for OrderSpec, OrderDirection and FilterSpec, which FilterAndSortItems applies.
    /// </summary>
    public class StorageViewModel : AffaireManageSizeViewModel
    {
        /// <summary>
        /// Each of these properties resolves from _scope on every access, so they work only once
        /// the constructor has set _scope; whether the same instance comes back depends on its
        /// registration in that scope.
        /// </summary>
        private AffairesRepository AffaireRepository => _scope.Resolve<AffairesRepository>();
        private AffaireFilesService AffaireFilesService => _scope.Resolve<AffaireFilesService>();
        private PieceJointeService PieceJointeService => _scope.Resolve<PieceJointeService>();
        private AvenantFileService AvenantFileService => _scope.Resolve<AvenantFileService>();
        private CommandeFilesService CommandeFilesService => _scope.Resolve<CommandeFilesService>();
        private MarquagePiquetageFilesService MarquagePiquetageFilesService => _scope.Resolve<MarquagePiquetageFilesService>();
        private BranchementPjFilesService BranchementPjFilesService => _scope.Resolve<BranchementPjFilesService>();
        private readonly ILifetimeScope _scope;

        /// <summary>
        /// Unlike the resolvers above, this returns null instead of throwing when no scope is set.
        /// </summary>
        private IAffaireService AffairesService => _scope?.Resolve<IAffaireService>();
        /// <summary>
        /// Resolved from the scope on every access, as the other services, so that its file
        /// services read the files that downloads have completed since.
        /// </summary>
        private FileSyncManager FileSyncManager => _scope.Resolve<FileSyncManager>();
        /// <summary>
        /// Resolved on first use and cached in _connectivityService; DownloadSelection returns
        /// early when this is null.
        /// </summary>
        protected IConnectivityService InternetConnectivityService => _connectivityService ?? (_connectivityService = _scope?.Resolve<IConnectivityService>());

        public StorageViewModel() : base()
        {
            // Must run before anything resolves a service. If Application.Current is not an App,
            // the "as" cast yields null and reading ApplicationScope throws a
            // NullReferenceException.
            _scope = (Xamarin.Forms.Application.Current as App).ApplicationScope;
            // reset filter and ordering
            ResetOrdering();
            // Both resets call Refresh, which at this point runs on an empty list.
            ResetFiltering();
        }

		private IConnectivityService _connectivityService;

        bool hasItem;
        /// <summary>
        /// Set only by Refresh, to whether FilteredItems is non-empty, so it is false when filters
        /// hide every affaire even if Items has some.
        /// </summary>
        public bool HasItem
        {
            get { return hasItem; }
            set
            {
                if (hasItem == value) return;
                hasItem = value;
                TriggerPropertyChanged(nameof(HasItem));
            }
        }

        int selectedCount;
        /// <summary>
        /// Kept current only by UpdateSelectionPanel, which must be called after an item's
        /// selection changes.
        /// </summary>
        public int SelectedCount
        {
            get { return selectedCount; }
            set
            {
                if (selectedCount == value) return;
                selectedCount = value;
                TriggerPropertyChanged(nameof(SelectedCount));
            }
        }

        bool showSelectedAction;
        public bool ShowSelectedAction
        {
            get { return showSelectedAction; }
            set
            {
                if (showSelectedAction == value) return;
                showSelectedAction = value;
                TriggerPropertyChanged(nameof(ShowSelectedAction));
            }
        }

        bool _workInProgress;
        /// <summary>
        /// Every change is copied to ShowMessage, so starting work shows the message area and
        /// ending work hides it.
        /// </summary>
        public bool WorkInProgress
        {
            get { return _workInProgress; }
            set
            {
                if (_workInProgress == value) return;
                _workInProgress = value;
                TriggerPropertyChanged(nameof(WorkInProgress));
                ShowMessage = value;
            }
        }

        bool _showMessage;
        public bool ShowMessage
        {
            get { return _showMessage; }
            set
            {
                if (_showMessage == value) return;
                _showMessage = value;
                TriggerPropertyChanged(nameof(ShowMessage));
            }
        }

        string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                // Uses an ordinal comparison, so setting the same text again raises no
                // notification; two nulls also count as equal.
                if (string.Equals(_message, value, StringComparison.Ordinal)) return;
                _message = value;
                TriggerPropertyChanged(nameof(Message));
            }
        }

        /// <summary>
        /// Clears the list before rebuilding it, so each call replaces the items instead of adding
        /// duplicates.
        /// </summary>
        public void Initialize()
        {
            ClearItems();
            // files which were downloaded outside of the Affaire manage (such as Special docs, Docs with no affaires
            // are not counted for in the SizeReferenceLocal value (because outside of the affaire manage)
            // and will show 0KB for size
            // prior to this viewmodel fulfilment, we need to update the size of ALL THE DOWNLOADED FILES FROM NO AFFAIRE
            var repoPj = _scope.Resolve<PieceJointeRepository>();
            // Any record whose length cannot be read, for example because the local file is gone,
            // keeps its stored size, because the catch below swallows the exception.
            var pjs = repoPj.AllDownloadedInvalidSize();
            // Comes from the Xamarin.Forms DependencyService, not from the Autofac scope, so the
            // platform implementation must be registered there.
            var fileService = DependencyService.Get<IFileService>();
            foreach (var pj in pjs)
            {
                try
                {
                    var s = fileService.FileLength(pj.LocalPath);
                    repoPj.SizeSet(pj.Id, s);
                }
                catch
                {
                    // local file may not be present anymore :)
                }
            }
            // Same size repair as above, this time for affaire files.
            var repoAf = _scope.Resolve<AffaireFilesRepository>();
            var afs = repoAf.AllDownloadedInvalidSize();
            foreach (var af in afs)
            {
                try
                {
                    var s = fileService.FileLength(af.LocalPath);
                    repoAf.SizeSet(af.Id, s);
                }
                catch
                {
                    // local file may not be present anymore :)
                }
            }

            var affaires = AffaireRepository.All();
            foreach (var affaire in affaires)
            {
                var tfs = AffaireFilesService.TotalForAffaire(affaire.Id);
                var tcs = CommandeFilesService.TotalForAffaire(affaire.Id);
                var tas = AvenantFileService.TotalForAffaire(affaire.Id);
                var tms = MarquagePiquetageFilesService.TotalForAffaire(affaire.Id);
                var tbs = BranchementPjFilesService.TotalForAffaire(affaire.Id);
                var ps = PieceJointeService.TotalForAffaire(affaire.Id);
                // Sizes are split into two groups. With affaire files 2, commande files 1 and
                // avenant files 3, SizeDocuments is 6. SizeDonneesFichiers sums the pieces
                // jointes, branchement and marquage piquetage totals. An affaire with no touched
                // date gets DateTime.MinValue, the earliest possible value.
                var item = new FormsAffaireManageSizeItem(affaire, this)
                {
                    SizeDocuments = tfs + tcs + tas,
                    SizeDonneesFichiers = ps + tbs + tms,
                    SyncEnabled = AffairesService.AutoSyncEnabledGet(affaire.Id),
                    LastVisit = AffairesService.TouchedGet(affaire.Id) ?? DateTime.MinValue
                };
                AddItem(item);
            }
            // Filtering, sorting and notifications run once, after every item has been added.
            Refresh();
        }

        public void UpdateSelectionPanel()
        {
            // Counts over Items, not FilteredItems, so selected items that the current filter
            // hides are still counted.
            SelectedCount = this.Items.Count(x => x.IsSelected);
            ShowSelectedAction = SelectedCount > 0;
        }

        /// <summary>
        /// Removes every affaire in the list, including those hidden by the filter. For each one it
        /// deletes the documents and pieces jointes, cancels pending downloads, deletes the affaire
        /// record and removes the item.
        /// </summary>
        public async Task DeleteAll()
        {
            WorkInProgress = true;
            try
            {
                var affService = AffairesService;
                var fileService = FileSyncManager;
                // RemoveItem changes Items inside the loop, so the loop runs over a copy rather
                // than enumerating a collection while it is being modified.
                foreach (var affaire in Items.ToList())
                {
                    await fileService.DeleteAllAffaireDocuments(affaire.Id);
                    await fileService.DeleteAllAffairePieceJointes(affaire.Id);
                    await fileService.CancelAllPendingDownloads(affaire.Id);
                    affService.DeleteById(affaire.Id);
                    RemoveItem(affaire);
                }

                Refresh();
            }
            finally
            {
                // Runs even if a deletion throws. Affaires handled before the failure stay
                // deleted, and the rest stay in the list.
                WorkInProgress = false;
            }

        }

        /// <summary>
        /// Keeps the affaires and their pieces jointes and removes only their documents. Items can
        /// be enumerated directly because no item is removed.
        /// </summary>
        public async Task DeleteDocuments()
        {
            WorkInProgress = true;
            try
            {
                var affService = AffairesService;
                var fileService = FileSyncManager;
                foreach (var affaire in Items)
                {
                    // Auto sync is turned off before any file is deleted, so it stays off even if
                    // a deletion below throws.
                    affService.AutoSyncEnabledSet(affaire.Id, false);
                    await fileService.DeleteAllAffaireDocuments(affaire.Id);
                    await fileService.CancelAllPendingDownloads(affaire.Id);
                    affaire.SyncEnabled = false;
                    // Only SizeDocuments drops to zero; SizeDonneesFichiers keeps its value
                    // because pieces jointes are not deleted.
                    affaire.SizeDocuments = 0;
                }

                Refresh();
            }
            finally
            {
                WorkInProgress = false;
            }
        }

        /// <summary>
        /// Single-affaire form of DeleteAll. It does not touch WorkInProgress, so no message is
        /// shown while it runs.
        /// </summary>
        public async Task RemoveAffaireItem(AffaireManageSizeItem aff)
        {
            await FileSyncManager.DeleteAllAffaireDocuments(aff.Id);
            await FileSyncManager.DeleteAllAffairePieceJointes(aff.Id);
            await FileSyncManager.CancelAllPendingDownloads(aff.Id);
            AffairesService.DeleteById(aff.Id);
            RemoveItem(aff);
            Refresh();
        }

        /// <summary>
        /// Schedules downloads for the selected affaires and reports the outcome. It returns true
        /// when nothing is selected or no connectivity service exists, and also after showing a
        /// message when offline or when the network meets the criteria of
        /// Settings.Current.DownloadSyncMode. It returns false only when connected but those
        /// criteria are not met.
        /// </summary>
        public bool DownloadSelection()
        {
            var fsm = FileSyncManager;
            var affsvc = AffairesService;
            var selection = GetSelectedItems();
            if (!selection.Any() || InternetConnectivityService == null) return true;

            try
            {
                WorkInProgress = false;

                foreach (var aff in selection)
                {
                    aff.SyncEnabled = true;
                    affsvc.AutoSyncEnabledSet(aff.Id, true);
                    // Downloads are scheduled before any connectivity check. The returned task is
                    // passed to TryBackground instead of being awaited, so the loop does not wait
                    // on it.
                    fsm.ScheduleMissingAffaireDocumentsDownloads(aff.Id).TryBackground();
                }
                Refresh();
                // The downloads are already scheduled at this point; the message only tells the
                // user they start once a connection exists.
                if (!InternetConnectivityService.IsConnected)
                {
                    ShowMessage = true;
                    Message = "Pas de connexion internet. Le téléchargement démarrera dès que vous serez connecté.";
                    return true;
                }

                if (InternetConnectivityService.IsNetworkCriteraMet(Settings.Current.DownloadSyncMode))
                {
                    ShowMessage = true;
                    Message = "Le téléchargement des documents va démarrer dans quelques instants.";
                    return true;
                }
            }
            finally
            {
                // WorkInProgress is already false here, so this setter returns early and
                // ShowMessage keeps the value set above. A message shown by either branch
                // therefore stays visible.
                WorkInProgress = false;
            }
            return false;
        }

        public async Task DeleteSelection()
        {
            // Materialized before the loop so the selection cannot change while the deletions are
            // awaited.
            var selection = GetSelectedItems().ToList();
            var fsm = FileSyncManager;
            var affsvc = AffairesService;
            if (!selection.Any()) return;
            try
            {
                WorkInProgress = true;
                // Becomes visible because setting WorkInProgress to true just above also set
                // ShowMessage to true.
                Message = "Suppression en cours...";
                foreach (var aff in selection)
                {
                    affsvc.AutoSyncEnabledSet(aff.Id, false);
                    await fsm.DeleteAllAffaireDocuments(aff.Id);
                    await fsm.CancelAllPendingDownloads(aff.Id);
                    aff.SyncEnabled = false;
                    aff.SizeDocuments = 0;
                }
                Refresh();
            }
            finally
            {
                WorkInProgress = false;
            }
        }

        /// <summary>
        /// Removes the selected affaires entirely, the same way RemoveAffaireItem does for one. The
        /// selection is copied to a list first because RemoveItem changes the item list inside the
        /// loop.
        /// </summary>
        public async Task StopSyncSelection()
        {
            var selection = GetSelectedItems().ToList();
            var fsm = FileSyncManager;
            var affsvc = AffairesService;
            if (!selection.Any()) return;
            foreach (var aff in selection)
            {
                await fsm.DeleteAllAffaireDocuments(aff.Id);
                await fsm.DeleteAllAffairePieceJointes(aff.Id);
                await fsm.CancelAllPendingDownloads(aff.Id);
                affsvc.DeleteById(aff.Id);
                RemoveItem(aff);
            }
            Refresh();
        }

        #region Affaire Ordering

        /// <summary>
        /// Pending criteria bound to the screen; they take effect only through ValidateOrdering.
        /// </summary>
        AffaireManageFilterOrderSpecification selectedOrderCriteria;
        public AffaireManageFilterOrderSpecification SelectedOrderCriteria
        {
            get { return selectedOrderCriteria; }
            set
            {
                if (selectedOrderCriteria == value) return;
                selectedOrderCriteria = value;
                TriggerPropertyChanged(nameof(SelectedOrderCriteria));
            }
        }

        OrderDirection selectedOrderDirection;
        public OrderDirection SelectedOrderDirection
        {
            get { return selectedOrderDirection; }
            set
            {
                if (selectedOrderDirection == value) return;
                selectedOrderDirection = value;
                TriggerPropertyChanged(nameof(SelectedOrderDirection));
            }
        }

        /// <summary>
        /// Last committed ordering, restored by CancelOrdering and overwritten by ValidateOrdering
        /// and ResetOrdering.
        /// </summary>
        AffaireManageFilterOrderSpecification _oldSelectedOrderCriteria;
        OrderDirection _oldSelectedOrderDirection;

        /// <summary>
        /// Does not call Refresh, because the applied OrderSpec has not changed.
        /// </summary>
        public void CancelOrdering()
        {
            SelectedOrderCriteria = _oldSelectedOrderCriteria;
            SelectedOrderDirection = _oldSelectedOrderDirection;
        }

        /// <summary>
        /// Resets both the pending and the committed values, so a later cancel cannot bring back an
        /// older choice, and clears the applied OrderSpec.
        /// </summary>
        public void ResetOrdering()
        {
            SelectedOrderCriteria = AffaireManageFilterOrderSpecification.None;
            SelectedOrderDirection = OrderDirection.Ascending; // default sort direction

            _oldSelectedOrderCriteria = SelectedOrderCriteria;
            _oldSelectedOrderDirection = SelectedOrderDirection;

            OrderSpec = AffaireManageFilterOrderSpecification.None;
            Refresh();
        }

        /// <summary>
        /// Commits the pending criteria, copies them to the base ordering properties, and re-sorts
        /// through Refresh.
        /// </summary>
        public void ValidateOrdering()
        {
            _oldSelectedOrderCriteria = SelectedOrderCriteria;
            _oldSelectedOrderDirection = SelectedOrderDirection;
            OrderSpec = SelectedOrderCriteria;
            OrderDirection = SelectedOrderDirection;
            Refresh();
        }

        #endregion
        #region Affaire Filtering

        /// <summary>
        /// Pending filter choices bound to the screen. Each one adds one flag to the spec built by
        /// Filter, and they apply only after ValidateFiltering.
        /// </summary>
        bool checkMesAffaires;
        public bool CheckMesAffaires
        {
            get { return checkMesAffaires; }
            set
            {
                if (checkMesAffaires == value) return;
                checkMesAffaires = value;
                TriggerPropertyChanged(nameof(CheckMesAffaires));
            }
        }

        bool checkAutresAffaires;
        public bool CheckAutresAffaires
        {
            get { return checkAutresAffaires; }
            set
            {
                if (checkAutresAffaires == value) return;
                checkAutresAffaires = value;
                TriggerPropertyChanged(nameof(CheckAutresAffaires));
            }
        }

        bool checkAffairesEnedis;
        public bool CheckAffairesEnedis
        {
            get { return checkAffairesEnedis; }
            set
            {
                if (checkAffairesEnedis == value) return;
                checkAffairesEnedis = value;
                TriggerPropertyChanged(nameof(CheckAffairesEnedis));
            }
        }

        bool checkAffairesEr;
        public bool CheckAffairesEr
        {
            get { return checkAffairesEr; }
            set
            {
                if (checkAffairesEr == value) return;
                checkAffairesEr = value;
                TriggerPropertyChanged(nameof(CheckAffairesEr));
            }
        }

        bool checkAffairesBranchement;
        public bool CheckAffairesBranchement
        {
            get { return checkAffairesBranchement; }
            set
            {
                if (checkAffairesBranchement == value) return;
                checkAffairesBranchement = value;
                TriggerPropertyChanged(nameof(CheckAffairesBranchement));
            }
        }
		

        bool checkTousSynchro;
        public bool CheckTousSynchro
        {
            get { return checkTousSynchro; }
            set
            {
                if (checkTousSynchro == value) return;
                checkTousSynchro = value;
                TriggerPropertyChanged(nameof(CheckTousSynchro));
            }
        }

        bool checkSparseSynchro;
        public bool CheckSparseSynchro
        {
            get { return checkSparseSynchro; }
            set
            {
                if (checkSparseSynchro == value) return;
                checkSparseSynchro = value;
                TriggerPropertyChanged(nameof(CheckSparseSynchro));
            }
        }

        bool checkNoSynchro;
        public bool CheckNoSynchro
        {
            get { return checkNoSynchro; }
            set
            {
                if (checkNoSynchro == value) return;
                checkNoSynchro = value;
                TriggerPropertyChanged(nameof(CheckNoSynchro));
            }
        }

        /// <summary>
        /// Last committed filter choices, restored by CancelFiltering.
        /// </summary>
        bool _oldCheckMesAffaires;
        bool _oldCheckAutresAffaires;
        bool _oldCheckAffairesEnedis;
        bool _oldCheckAffairesEr;
        bool _oldCheckAffairesBranchement;
        bool _oldCheckTousSynchro;
        bool _oldCheckSparseSynchro;
        bool _oldCheckNoSynchro;

        /// <summary>
        /// Restores the pending choices only. FilterSpec is left alone, so the list stays as it is
        /// and no Refresh is needed.
        /// </summary>
        public void CancelFiltering()
        {
            CheckMesAffaires = _oldCheckMesAffaires;
            CheckAutresAffaires = _oldCheckAutresAffaires;
            CheckAffairesEnedis = _oldCheckAffairesEnedis;
            CheckAffairesEr = _oldCheckAffairesEr;
            CheckAffairesBranchement = _oldCheckAffairesBranchement;
            CheckTousSynchro = _oldCheckTousSynchro;
            CheckSparseSynchro = _oldCheckSparseSynchro;
            CheckNoSynchro = _oldCheckNoSynchro;
        }

        /// <summary>
        /// Commits the pending choices first, then builds FilterSpec from them and applies it.
        /// </summary>
        public void ValidateFiltering()
        {
            _oldCheckMesAffaires = CheckMesAffaires;
            _oldCheckAutresAffaires = CheckAutresAffaires;
            _oldCheckAffairesEnedis = CheckAffairesEnedis;
            _oldCheckAffairesEr = CheckAffairesEr;
            _oldCheckAffairesBranchement = CheckAffairesBranchement;
            _oldCheckTousSynchro = CheckTousSynchro;
            _oldCheckSparseSynchro = CheckSparseSynchro;
            _oldCheckNoSynchro = CheckNoSynchro;
            Filter();
            Refresh();
        }

        private void Filter()
        {
            // Starts from None and adds one flag per checked box. For example, checking only
            // CheckMesAffaires and CheckTousSynchro gives SelfAuthored | AutoSync, and leaving
            // every box unchecked leaves the spec at None.
            var spec = AffaireManageFilterSpec.None;
            if (CheckMesAffaires) spec |= AffaireManageFilterSpec.SelfAuthored;
            if (CheckAutresAffaires) spec |= AffaireManageFilterSpec.NotSelfAuthored;
            if (CheckAffairesEnedis) spec |= AffaireManageFilterSpec.Enedis;
            if (CheckAffairesEr) spec |= AffaireManageFilterSpec.ER;
            if (CheckAffairesBranchement) spec |= AffaireManageFilterSpec.Branchement;

            if (CheckTousSynchro) spec |= AffaireManageFilterSpec.AutoSync;
            if (CheckSparseSynchro) spec |= AffaireManageFilterSpec.SparseSync;
            if (CheckNoSynchro) spec |= AffaireManageFilterSpec.NoAutoSync;

            FilterSpec = spec;
        }

        /// <summary>
        /// Checks every box, both pending and committed, and sets FilterSpec to All directly
        /// instead of building it through Filter.
        /// </summary>
        public void ResetFiltering()
        {
            CheckMesAffaires = CheckAutresAffaires = CheckAffairesEnedis = CheckAffairesEr = CheckAffairesBranchement = CheckTousSynchro = CheckSparseSynchro = CheckNoSynchro = true;
            _oldCheckMesAffaires = _oldCheckAutresAffaires = _oldCheckAffairesEnedis = _oldCheckAffairesEr = _oldCheckAffairesBranchement = _oldCheckTousSynchro = _oldCheckSparseSynchro = _oldCheckNoSynchro = true;
            FilterSpec = AffaireManageFilterSpec.All;
            Refresh();
        }

        #endregion


        /// <summary>
        /// Called after every change to the items, the ordering or the filter. It reapplies the
        /// base filter and sort, recomputes HasItem, and raises change notifications for the size
        /// totals and for the sort and filter flags so bound views read them again.
        /// </summary>
        private void Refresh()
        {
            FilterAndSortItems();
            HasItem = FilteredItems.Any();
            TriggerPropertyChanged(nameof(SizeDonneesFichiers));
            TriggerPropertyChanged(nameof(SizeDocuments));
            TriggerPropertyChanged(nameof(SizeTotal));
            TriggerPropertyChanged(nameof(SortEnabled));
            TriggerPropertyChanged(nameof(FilterEnabled));
        }
    }
}
