using System.Collections.Generic;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using dralaVia.Mobile.Interfaces.FicheComptage.ViewModels;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Removed breaker form in three steps: maker, identifier and key, temporary connection.
    /// </summary>
    public class DisjoncteurDeposeViewModel : DisjoncteurViewModelBase, IFicheComptageDisjoncteurDeposeVm
    {
        public DisjoncteurDeposeViewModel() : this(null, null)
        {
        }

        public DisjoncteurDeposeViewModel(IDisjoncteur other) : this(other, null)
        {
        }

        public DisjoncteurDeposeViewModel(IDisjoncteur other, List<PickerItem<string>> constructeurList)
            : base(other, constructeurList)
        {
            LastStep = FormStep.Etape3;
        }

        public IDisjoncteur DisjoncteurDepose
        {
            get => Disjoncteur;
            set => Disjoncteur = value;
        }
    }
}
