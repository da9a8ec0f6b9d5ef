/*
 * Joins ICompteurDeposeViewModel and ICompteurViewModel into one contract, and re-declares
 * CompteurDepose with new as a read-write ICompteur property.
 */
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace dralaVia.Mobile.Interfaces.FicheComptage.ViewModels
{
    public interface IFicheComptageCompteurDeposeVm : ICompteurDeposeViewModel,
        ICompteurViewModel
    {
        new ICompteur CompteurDepose { get; set; }
    }
}
