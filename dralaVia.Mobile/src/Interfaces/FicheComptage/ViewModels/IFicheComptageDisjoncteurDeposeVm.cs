/*
 * Joins IDisjoncteurDeposeViewModel and IDisjoncteurViewModel, and re-declares DisjoncteurDepose
 * with new as a read-write IDisjoncteur property.
 */
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace dralaVia.Mobile.Interfaces.FicheComptage.ViewModels
{
    public interface IFicheComptageDisjoncteurDeposeVm : IDisjoncteurDeposeViewModel,
        IDisjoncteurViewModel
    {
        new IDisjoncteur DisjoncteurDepose { get; set; }
    }
}
