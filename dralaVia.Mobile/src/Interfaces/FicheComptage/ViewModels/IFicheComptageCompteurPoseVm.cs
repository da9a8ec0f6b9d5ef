/*
 * Joins ICompteurPoseViewModel and ICompteurViewModel into one contract, and re-declares
 * CompteurPose with new as a read-write ICompteur property.
 */
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace dralaVia.Mobile.Interfaces.FicheComptage.ViewModels
{
    public interface IFicheComptageCompteurPoseVm : ICompteurPoseViewModel,
        ICompteurViewModel
    {
        new ICompteur CompteurPose { get; set; }
    }
}
