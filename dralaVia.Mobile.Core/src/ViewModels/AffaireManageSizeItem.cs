using System;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.ViewModels
{
    /// <summary>
    /// How much of an affaire's documents is on the device: all of them (kept in sync), some, or
    /// none.
    /// </summary>
    public enum AffaireManageSizeStatus
    {
        None = 0,
        Partial = 1,
        Total = 2,
    }

    /// <summary>
    /// One affaire in the storage list: what it takes on the device, documents apart from the data
    /// and attached files, whether its documents are kept in sync, and whether it is selected.
    /// </summary>
    public class AffaireManageSizeItem : ViewModelBase
    {
        public AffaireManageSizeItem(IAffaireMinimum aff)
        {
            Id = aff.Id;
            NumeroAffaire = aff.NumAffaire;
            Libelle = aff.Libelle;
            TypeDossier = aff.TypeDossier;
            // The commune and the "mine" flag come with the fuller affaire only.
            var partial = aff as IAffairePartial;
            Commune = partial?.Commune;
            IsMine = partial?.IsMine ?? false;
        }

        public int Id { get; }

        public string NumeroAffaire { get; }

        public string Libelle { get; }

        public string Commune { get; }

        public int TypeDossier { get; }

        public bool IsMine { get; }

        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                InvokePropertyChanged(nameof(IsSelected));
            }
        }

        long sizeDocuments;
        public long SizeDocuments
        {
            get { return sizeDocuments; }
            set
            {
                if (sizeDocuments == value) return;
                sizeDocuments = value;
                InvokePropertyChanged(nameof(SizeDocuments));
                InvokePropertyChanged(nameof(SizeTotal));
                InvokePropertyChanged(nameof(Status));
            }
        }

        long sizeDonneesFichiers;
        public long SizeDonneesFichiers
        {
            get { return sizeDonneesFichiers; }
            set
            {
                if (sizeDonneesFichiers == value) return;
                sizeDonneesFichiers = value;
                InvokePropertyChanged(nameof(SizeDonneesFichiers));
                InvokePropertyChanged(nameof(SizeTotal));
            }
        }

        public long SizeTotal => SizeDocuments + SizeDonneesFichiers;

        bool syncEnabled;
        /// <summary>
        /// The affaire's documents are downloaded automatically.
        /// </summary>
        public bool SyncEnabled
        {
            get { return syncEnabled; }
            set
            {
                if (syncEnabled == value) return;
                syncEnabled = value;
                InvokePropertyChanged(nameof(SyncEnabled));
                InvokePropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// Last time the affaire was opened; DateTime.MinValue when never.
        /// </summary>
        public DateTime LastVisit { get; set; }

        /// <summary>
        /// Total when the documents are kept in sync, Partial when some were downloaded, else None.
        /// </summary>
        public AffaireManageSizeStatus Status => SyncEnabled ? AffaireManageSizeStatus.Total
            : SizeDocuments > 0 ? AffaireManageSizeStatus.Partial
            : AffaireManageSizeStatus.None;

        protected void InvokePropertyChanged(string propertyName) => TriggerPropertyChanged(propertyName);
    }
}
