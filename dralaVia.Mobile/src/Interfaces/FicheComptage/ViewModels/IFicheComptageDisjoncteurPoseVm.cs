/*
 * Joins IDisjoncteurPoseViewModel and IDisjoncteurViewModel, and re-declares DisjoncteurPose with
 * new as a read-write IDisjoncteur property.
 */
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace dralaVia.Mobile.Interfaces.FicheComptage.ViewModels
{
    public interface IFicheComptageDisjoncteurPoseVm : IDisjoncteurPoseViewModel,
        IDisjoncteurViewModel
    {
        new IDisjoncteur DisjoncteurPose { get; set; }
    }
}
