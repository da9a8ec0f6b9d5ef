using dralaVia.Mobile.Models;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Base of the view models behind the fiche comptage forms: the step the form shows
    /// (CurrentStep), the step that closes it (LastStep) and the caption of the button that moves
    /// on, "SUIVANT" before the last step and "VALIDER" on it.
    /// </summary>
    public class FcPageViewModelBase : PageViewModelBase
    {
        private FormStep _currentStep = FormStep.Etape1;
        private FormStep _lastStep = FormStep.Etape1;

        public FormStep CurrentStep
        {
            get => _currentStep;
            set
            {
                if (_currentStep == value) return;
                _currentStep = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsLastStep));
                OnPropertyChanged(nameof(NextButonText));
            }
        }

        public FormStep LastStep
        {
            get => _lastStep;
            protected set
            {
                if (_lastStep == value) return;
                _lastStep = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsLastStep));
                OnPropertyChanged(nameof(NextButonText));
            }
        }

        public bool IsLastStep => CurrentStep >= LastStep;

        public string NextButonText => IsLastStep ? "VALIDER" : "SUIVANT";

        /// <summary>
        /// Moves to the next step; on the last step it stays there and returns false.
        /// </summary>
        public bool ToNextStep()
        {
            if (IsLastStep) return false;
            CurrentStep = CurrentStep + 1;
            return true;
        }

        protected void OnPropertyChanged(FcpStateChanged state)
        {
            OnPropertyChanged(state.ToString());
        }
    }

    /// <summary>
    /// Names of the FicheComptageViewModel properties whose change it reports.
    /// </summary>
    public enum FcpStateChanged
    {
        Author,
        BpNatureBranchement,
        CanBeSaved,
        CanBeTerminated,
        CanUpdateJ7Lr,
        CompteurDeposes,
        CompteurDeposesViewModel,
        CompteurPoses,
        CompteurPosesViewModel,
        Consuels,
        Created,
        DisjoncteurDeposes,
        DisjoncteurDeposesViewModel,
        DisjoncteurPoses,
        DisjoncteurPosesViewModel,
        FicheComptage,
        FkIdPlaqueEnedis,
        HasDoneLr,
        IdAffaire,
        IdComptage,
        IdEntreprise,
        InformationsGenerales,
        IsLoadingTasks,
        IsSending,
        Modified,
        NumPdlFcList,
        NumeroAffaire,
        OrganeCoupure,
        ShowTasks,
        Statut,
        TaskList,
        TaskListCount,
        TitleAffaire,
        TitleFc,
        TypeTachesFlag,
        TypeUtilisation
    }
}
