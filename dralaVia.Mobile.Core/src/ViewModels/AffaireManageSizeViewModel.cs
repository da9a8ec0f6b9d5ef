using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Enum;
using belvaRix.Models;

namespace dralaVia.Mobile.Core.ViewModels
{
    /// <summary>
    /// What the storage list can be sorted by.
    /// </summary>
    public enum AffaireManageFilterOrderSpecification
    {
        None = 0,
        NumeroAffaire = 1,
        Commune = 2,
        Taille = 3,
        DerniereVisite = 4,
    }

    /// <summary>
    /// What the storage list shows, in three groups: whose affaire, its kind, how much of its
    /// documents is on the device. An affaire is shown when its flag is set in each group.
    /// </summary>
    [Flags]
    public enum AffaireManageFilterSpec
    {
        None = 0,
        SelfAuthored = 1 << 0,
        NotSelfAuthored = 1 << 1,
        Enedis = 1 << 2,
        ER = 1 << 3,
        Branchement = 1 << 4,
        AutoSync = 1 << 5,
        SparseSync = 1 << 6,
        NoAutoSync = 1 << 7,
        All = SelfAuthored | NotSelfAuthored | Enedis | ER | Branchement | AutoSync | SparseSync | NoAutoSync,
    }

    /// <summary>
    /// The affaires stored on the device with their sizes, filtered and sorted for the list, and
    /// the selection made in it.
    /// </summary>
    public class AffaireManageSizeViewModel : ViewModelBase
    {
        private readonly List<AffaireManageSizeItem> _items = new List<AffaireManageSizeItem>();

        public IReadOnlyList<AffaireManageSizeItem> Items => _items;

        IReadOnlyList<AffaireManageSizeItem> filteredItems = new List<AffaireManageSizeItem>();
        /// <summary>
        /// The rows shown; worked out again by FilterAndSortItems.
        /// </summary>
        public IReadOnlyList<AffaireManageSizeItem> FilteredItems
        {
            get { return filteredItems; }
            private set
            {
                filteredItems = value;
                TriggerPropertyChanged(nameof(FilteredItems));
            }
        }

        public AffaireManageFilterOrderSpecification OrderSpec { get; set; }

        public OrderDirection OrderDirection { get; set; }

        public AffaireManageFilterSpec FilterSpec { get; set; } = AffaireManageFilterSpec.All;

        public bool SortEnabled => OrderSpec != AffaireManageFilterOrderSpecification.None;

        /// <summary>
        /// Some affaires may be hidden by the filter.
        /// </summary>
        public bool FilterEnabled => FilterSpec != AffaireManageFilterSpec.All;

        // Over every affaire on the device, whatever the filter.
        public long SizeDocuments => _items.Sum(x => x.SizeDocuments);

        public long SizeDonneesFichiers => _items.Sum(x => x.SizeDonneesFichiers);

        public long SizeTotal => _items.Sum(x => x.SizeTotal);

        protected void ClearItems() => _items.Clear();

        protected void AddItem(AffaireManageSizeItem item) => _items.Add(item);

        protected void RemoveItem(AffaireManageSizeItem item) => _items.Remove(item);

        /// <summary>
        /// The selected affaires, shown or not.
        /// </summary>
        protected IEnumerable<AffaireManageSizeItem> GetSelectedItems() => _items.Where(x => x.IsSelected);

        protected void FilterAndSortItems()
        {
            var shown = _items.Where(IsShown);
            switch (OrderSpec)
            {
                case AffaireManageFilterOrderSpecification.NumeroAffaire:
                    shown = Sort(shown, x => x.NumeroAffaire);
                    break;
                case AffaireManageFilterOrderSpecification.Commune:
                    shown = Sort(shown, x => x.Commune);
                    break;
                case AffaireManageFilterOrderSpecification.Taille:
                    shown = Sort(shown, x => x.SizeTotal);
                    break;
                case AffaireManageFilterOrderSpecification.DerniereVisite:
                    shown = Sort(shown, x => x.LastVisit);
                    break;
            }
            FilteredItems = shown.ToList();
        }

        private IEnumerable<AffaireManageSizeItem> Sort<TKey>(IEnumerable<AffaireManageSizeItem> items, Func<AffaireManageSizeItem, TKey> key)
        {
            return OrderDirection == OrderDirection.Descending ? items.OrderByDescending(key) : items.OrderBy(key);
        }

        private bool IsShown(AffaireManageSizeItem item)
        {
            var owner = item.IsMine ? AffaireManageFilterSpec.SelfAuthored : AffaireManageFilterSpec.NotSelfAuthored;

            AffaireManageFilterSpec kind;
            switch ((TypeDossierEnum) item.TypeDossier)
            {
                case TypeDossierEnum.MOAER:
                    kind = AffaireManageFilterSpec.ER;
                    break;
                case TypeDossierEnum.VALNODEXBranchement:
                case TypeDossierEnum.BranchementPposr:
                    kind = AffaireManageFilterSpec.Branchement;
                    break;
                default:
                    kind = AffaireManageFilterSpec.Enedis;
                    break;
            }

            AffaireManageFilterSpec sync;
            switch (item.Status)
            {
                case AffaireManageSizeStatus.Total:
                    sync = AffaireManageFilterSpec.AutoSync;
                    break;
                case AffaireManageSizeStatus.Partial:
                    sync = AffaireManageFilterSpec.SparseSync;
                    break;
                default:
                    sync = AffaireManageFilterSpec.NoAutoSync;
                    break;
            }

            return (FilterSpec & owner) != 0 && (FilterSpec & kind) != 0 && (FilterSpec & sync) != 0;
        }
    }
}
