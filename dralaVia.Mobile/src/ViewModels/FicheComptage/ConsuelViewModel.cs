using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// CONSUEL form in three steps: the certificate number, the trench shared with France
    /// Telecom and its convention, then a free comment. Values are written through to a copy of
    /// the Consuel model that the fiche saves.
    /// </summary>
    public class ConsuelViewModel : FcPageViewModelBase, IConsuelViewModel
    {
        public ConsuelViewModel() : this(null)
        {
        }

        public ConsuelViewModel(IConsuel consuel)
        {
            LastStep = FormStep.Etape3;
            Consuel = consuel != null ? new Consuel(consuel) : new Consuel();
        }

        public IConsuel Consuel { get; }

        public bool ConsuelRemis
        {
            get => Consuel.ConsuelRemis;
            set
            {
                if (Consuel.ConsuelRemis == value) return;
                Consuel.ConsuelRemis = value;
                OnPropertyChanged();
            }
        }

        public string NumeroConsuel
        {
            get => Consuel.NumeroConsuel;
            set
            {
                if (string.Equals(Consuel.NumeroConsuel, value)) return;
                Consuel.NumeroConsuel = value;
                OnPropertyChanged();
            }
        }

        public string ConventionEnedisFranceTelecom
        {
            get => Consuel.ConventionEnedisFranceTelecom;
            set
            {
                if (string.Equals(Consuel.ConventionEnedisFranceTelecom, value)) return;
                Consuel.ConventionEnedisFranceTelecom = value;
                OnPropertyChanged();
            }
        }

        public bool TrancheeAvecFranceTelecom
        {
            get => Consuel.TrancheeAvecFranceTelecom;
            set
            {
                if (Consuel.TrancheeAvecFranceTelecom == value) return;
                Consuel.TrancheeAvecFranceTelecom = value;
                OnPropertyChanged();
            }
        }

        public string Commentaire
        {
            get => Consuel.Commentaire;
            set
            {
                if (string.Equals(Consuel.Commentaire, value)) return;
                Consuel.Commentaire = value;
                OnPropertyChanged();
            }
        }
    }
}
