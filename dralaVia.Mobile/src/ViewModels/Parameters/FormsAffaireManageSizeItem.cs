/*
 * Adds a StorageViewModel reference to an AffaireManageSizeItem. The setter raises a change
 * notification only when a value that is not Equals to the current one is assigned, and the
 * constructor already goes through it.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.ViewModels;

namespace dralaVia.Mobile.ViewModels.Parameters
{
    public class FormsAffaireManageSizeItem : AffaireManageSizeItem
    {
        private StorageViewModel storageViewModel;
        public FormsAffaireManageSizeItem(IAffaireMinimum aff, StorageViewModel vm)
            : base(aff)
        {
            StorageViewModel = vm;
        }

        public StorageViewModel StorageViewModel
        {
            get
            {
                return storageViewModel;
            }
            set
            {
                if (Equals(storageViewModel, value))
                {
                    return;
                }
                storageViewModel = value;
                InvokePropertyChanged(nameof(StorageViewModel));
            }
        }
    }
}
