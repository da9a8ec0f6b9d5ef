/*
 * Adds only IsBranchementProvisoire to the three shared disjoncteur identification fields.
 */
namespace belvaRix.Contracts.Interfaces.FicheComptage.ViewModel
{
    public interface IDisjoncteurDeposeViewModel : IDisjoncteurViewModel
    {
        bool IsBranchementProvisoire { get; set; }
    }
}
