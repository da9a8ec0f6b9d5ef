/*
 * Adds only IsBranchementProvisoire to the shared compteur view model fields.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface ICompteurDeposeViewModel : ICompteurViewModel
    {
        bool IsBranchementProvisoire { get; set; }
    }
}
