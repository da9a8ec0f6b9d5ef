using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// One task of a fiche comptage as the task pages show it: its label, whether it is selected,
    /// its place in the two-column grid of selected tasks, and whether its block is filled in and
    /// valid (the green tick).
    /// </summary>
    public class TacheViewModelBase : ViewModelBase, ITacheAEffectuer
    {
        private bool _isValidForDisplay;

        public TacheViewModelBase(TypeTachesAEffectuer typeTache, bool isSelected, int row, int column, FicheComptageViewModel ficheComptage)
        {
            TypeTache = typeTache;
            IsSelected = isSelected;
            Row = row;
            Column = column;

            // A selected task already filled in when the fiche is opened shows as done.
            _isValidForDisplay = isSelected
                                 && ficheComptage?.FicheComptage != null
                                 && ficheComptage.BlockIsModified(typeTache)
                                 && ficheComptage.IsValidTypeTacheContent(typeTache);
        }

        public TypeTachesAEffectuer TypeTache { get; }

        public string Libelle => TypeTache.GetEnumDisplayName();

        public bool IsSelected { get; }

        public int Row { get; }

        public int Column { get; }

        public bool IsValidForDisplay
        {
            get => _isValidForDisplay;
            set
            {
                if (_isValidForDisplay == value) return;
                _isValidForDisplay = value;
                TriggerPropertyChanged(nameof(IsValidForDisplay));
            }
        }
    }
}
