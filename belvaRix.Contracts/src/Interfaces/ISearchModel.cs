/*
 * Holds four string search criteria. IAffaireExterneService.Search takes it as its model argument.
 */
namespace belvaRix.Contracts.Interfaces
{
    public interface ISearchModel
    {
        string SearchCp { get; set; }

        string SearchRip { get; set; }

        string SearchAffaireNum { get; set; }

        string SearchLibelle { get; set; }
    }
}
