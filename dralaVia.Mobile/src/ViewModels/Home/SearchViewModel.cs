using System;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.ViewModels.Home
{
    /// <summary>
    /// Criteria typed on the advanced search page, with the filter that goes with them; handed as
    /// is to the results page.
    /// </summary>
    public class SearchViewModel : PageViewModelBase, ISearchModel
    {
        private string _searchCp;
        private string _searchRip;
        private string _searchAffaireNum;
        private string _searchLibelle;
        private FilterViewModel _filter;

        public string SearchCp
        {
            get => _searchCp;
            set { if (string.Equals(_searchCp, value, StringComparison.Ordinal)) return; _searchCp = value; OnPropertyChanged(); }
        }

        public string SearchRip
        {
            get => _searchRip;
            set { if (string.Equals(_searchRip, value, StringComparison.Ordinal)) return; _searchRip = value; OnPropertyChanged(); }
        }

        public string SearchAffaireNum
        {
            get => _searchAffaireNum;
            set { if (string.Equals(_searchAffaireNum, value, StringComparison.Ordinal)) return; _searchAffaireNum = value; OnPropertyChanged(); }
        }

        public string SearchLibelle
        {
            get => _searchLibelle;
            set { if (string.Equals(_searchLibelle, value, StringComparison.Ordinal)) return; _searchLibelle = value; OnPropertyChanged(); }
        }

        public FilterViewModel Filter
        {
            get => _filter;
            set { if (Equals(_filter, value)) return; _filter = value; OnPropertyChanged(); }
        }
    }
}
