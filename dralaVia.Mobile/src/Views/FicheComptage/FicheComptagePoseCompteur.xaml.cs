/*
 * Drives a multi-step popup form for the counter being installed (pose), backed by a
 * CompteurPoseViewModel built from the given counter, the parent's counter types and its operation
 * and intervention types. Each field's value-changed handler re-runs validation for that field's
 * step, and some first rebuild the counter type list or refresh derived values. Validation copies
 * the form's values into the counter, hands it to the parent view model, and closes the modal only
 * when the parent accepts the PoseCompteur task. TapLock blocks re-entry while validation is
 * running.
 */
using System.Linq;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.CustomViews.FicheComptage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptagePoseCompteur : PopupPageFicheComptage
    {
        /// <summary>
        /// Backing field for TapLock; true from the start of Valider_OnClicked until it finishes.
        /// </summary>
        private bool _tapLock;
        /// <summary>
        /// Backing field for IdentifiantFirstInit; true from construction until the first
        /// Identifiant change is handled.
        /// </summary>
        private bool _identifiantFirstInit;

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Skips the assignment and the PropertyChanged notification when the value is
                // unchanged.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private bool IdentifiantFirstInit
        {
            get => _identifiantFirstInit;
            set
            {
                if (_identifiantFirstInit == value) return;
                _identifiantFirstInit = value;
                OnPropertyChanged(nameof(IdentifiantFirstInit));
            }
        }

        private readonly FicheComptageViewModel _fcVm;
        private readonly CompteurPoseViewModel _comptPoseVm;

        public FicheComptagePoseCompteur(FicheComptageViewModel fcVm, belvaRix.Contracts.Interfaces.FicheComptage.Model.ICompteur compteur)
        {
            // With a null fcVm the page gets no binding context and InitializeComponent never
            // runs, so no XAML elements are created.
            if (fcVm == null) return;
            _fcVm = fcVm;
            // The view model opens on Etape1, so the form starts at its first step.
            _comptPoseVm = new CompteurPoseViewModel(compteur, _fcVm.FicheComptageService.GetTypesCompteurs(), _fcVm.InformationsGenerales.TypeOperation
                , _fcVm.InformationsGenerales.TypeIntervention)
            {
                CurrentStep = FormStep.Etape1
            };
            // Each ScanAlert from the view model is routed through an async lambda that awaits
            // InvalidScanAlert.
            _comptPoseVm.ScanAlert += async (s, e) => await InvalidScanAlert(s, e);
            BindingContext = _comptPoseVm;
            // Set before InitializeComponent, so an Identifiant change raised while the XAML loads
            // already sees the flag.
            IdentifiantFirstInit = true;
            InitializeComponent();
        }

        /// <summary>
        /// Builds the list of invalid property names for the fields of one step, using
        /// ValidateProperty with the step's XAML element and a selector over the view model. It
        /// returns true when the list is empty. Steps with no case, such as Etape4, keep the empty
        /// list and count as valid. The value-changed handlers ignore the returned value.
        /// </summary>
        protected override bool StepIsValid(FormStep etape)
        {
            var invalidProps = new System.Collections.Generic.List<string>();

            // IsCEM selects the fields checked in Etape3 (Matricule or Identifiant with its key)
            // and in Etape9 (NombreDeRoues or Calibre).
            var cem = _comptPoseVm.IsCEM;

            switch (etape)
            {
                case FormStep.Etape1:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty<TypeTechnologieCompteur>(TechnologieElement, _ => _comptPoseVm.Technologie, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape2:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty<TypeGenerationCompteur>(GenerationElement, _ => _comptPoseVm.Generation, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape3:
                    if (cem)
                    {
                        invalidProps = FicheComptageValidationHelper.ValidateProperty(MatriculeElement, _ => _comptPoseVm.Matricule, _fcVm, _comptPoseVm).ToList();
                    }
                    else
                    {
                        invalidProps = FicheComptageValidationHelper.ValidateProperty(IdentifiantElement, _ => _comptPoseVm.Identifiant, _fcVm, _comptPoseVm).ToList();
                        // Errors from both fields go into one list, so Etape3 is valid only when
                        // the identifier and its key both pass.
                        invalidProps.AddRange(FicheComptageValidationHelper.ValidateProperty(IdentifiantCleElement, _ => _comptPoseVm.IdentifiantCle, _fcVm, _comptPoseVm).ToList());
                    }
                    break;

                case FormStep.Etape5:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty(NombreFilsTensionElement, _ => _comptPoseVm.NombreFilsTension, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape6:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty(TypeCompteurElement, _ => _comptPoseVm.TypeCompteurId, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape7:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty(AnneeConstructionElement, _ => _comptPoseVm.AnneeConstruction, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape8:
                    // Linky counters are checked on the distributor grid; all other counters are
                    // checked on the tariff option.
                    invalidProps = _comptPoseVm.IsLinky
                        ? FicheComptageValidationHelper.ValidateProperty(GrilleDistributeurElement, _ => _comptPoseVm.GrilleDistributeur, _fcVm, _comptPoseVm).ToList()
                        : FicheComptageValidationHelper.ValidateProperty(OptionTarifaireElement, _ => _comptPoseVm.OptionTarifaire, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape9:
                    invalidProps = cem
                        ? FicheComptageValidationHelper.ValidateProperty(NombreDeRouesElement, _ => _comptPoseVm.NombreDeRoues, _fcVm, _comptPoseVm).ToList()
                        : FicheComptageValidationHelper.ValidateProperty(CalibreElement, _ => _comptPoseVm.Calibre, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape10:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty(SituationPhysiqueElement, _ => _comptPoseVm.SituationPhysique, _fcVm, _comptPoseVm).ToList();
                    break;

                case FormStep.Etape11:
                    invalidProps = FicheComptageValidationHelper.ValidateProperty(IdentifiantTelereportElement, _ => _comptPoseVm.IdentifiantTelereport, _fcVm, _comptPoseVm).ToList();
                    // As in Etape3, both fields' errors are combined, so either one can make
                    // Etape11 invalid.
                    invalidProps.AddRange(FicheComptageValidationHelper.ValidateProperty(CleBoitierBtrElement, _ => _comptPoseVm.CleBoitierBtr, _fcVm, _comptPoseVm).ToList());
                    break;
            }

            // An empty list means the step is valid.
            return invalidProps.IsNullOrEmpty();
        }

        protected override async void Valider_OnClicked(object sender, System.EventArgs e, System.Threading.Tasks.Task animation)
        {
            // A tap that arrives while a previous validation is still running is ignored.
            if (TapLock) return;
            TapLock = true;

            // ConstructeurNom comes from the selected type's Subtitle, or is an empty string when
            // no type is selected.
            _comptPoseVm.ConstructeurNom = _comptPoseVm.SelectedTypeCompteur?.Subtitle ?? string.Empty;

            // The counter's Index is rebuilt from the view model's Index value before the counter
            // is handed to the parent.
            _comptPoseVm.CompteurPose.Index = new Index(_comptPoseVm.Index);
            ((Compteur)_comptPoseVm.CompteurPose).IsModified = true;
            // The parent's installed-counter view model is initialised with a one-item list
            // holding this counter, and a factory wraps each Compteur in a new
            // CompteurPoseViewModel.
            _fcVm.CompteurPosesViewModel.Init(new System.Collections.Generic.List<Compteur>() { (Compteur)_comptPoseVm.CompteurPose }, c => new CompteurPoseViewModel(c, _fcVm.InformationsGenerales.TypeOperation, _fcVm.InformationsGenerales.TypeIntervention));
            // Runs after Init, so the parent's counters are updated from the view model that was
            // just set up.
            _fcVm.UpdateCompteursFromVm();

            // Waits for the button animation to finish before validating the task or closing.
            await animation;

            // The modal closes only when the parent accepts the PoseCompteur task; otherwise the
            // form stays open for corrections.
            if (_fcVm.ValidateAndUpdateTaskState(TypeTachesAEffectuer.PoseCompteur))
            {
                await Navigation.PopModalAsync();
            }

            // Released on both paths, so the button can be tapped again after a rejected
            // validation.
            TapLock = false;
        }

        private void Technologie_OnValueChanged(object sender)
        {
            // A technology change rebuilds the type list, then resets the default tariff option or
            // grid, and then re-checks Etape1.
            _comptPoseVm.SetTypeCompteurList(true);
            _comptPoseVm.SetDefaultOptionOrGrilleFromTechnoChange();
            StepIsValid(FormStep.Etape1);
        }

        private void Generation_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape2);
        }

        private void Matricule_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape3);
        }

        private void Identifiant_OnValueChanged(object sender)
        {
            // The first Identifiant change passes false and every later one passes true; the flag
            // is then cleared.
            _comptPoseVm.SetTypeCompteurList(!IdentifiantFirstInit);
            IdentifiantFirstInit = false;
            StepIsValid(FormStep.Etape3);
        }

        private void IdentifiantCle_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape3);
        }

        private void NombreFilsTension_OnValueChanged(object sender)
        {
            // The wire count feeds the counter type list, so the list is rebuilt before Etape5 is
            // re-checked.
            _comptPoseVm.SetTypeCompteurList(true);
            StepIsValid(FormStep.Etape5);
        }

        private void TypeCompteur_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape6);
        }

        private void AnneeConstruction_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape7);
        }

        private void GrilleOrOption_OnValueChanged(object sender)
        {
            // The index is derived from the chosen grid or option before Etape8 is re-checked.
            _comptPoseVm.SetIndexFromGrilleOrOption();
            StepIsValid(FormStep.Etape8);
        }

        private void Calibre_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape9);
        }

        /// <summary>
        /// Calibre and NombreDeRoues both belong to Etape9; only one of them is validated there,
        /// depending on IsCEM.
        /// </summary>
        private void NombreDeRoues_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape9);
        }

        private void SituationPhysique_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape10);
        }

        private void IdentifiantTelereport_OnValueChanged(object sender)
        {
            // IdentifiantTelereport and CleBoitierBtr both re-check Etape11, which validates the
            // two fields together.
            StepIsValid(FormStep.Etape11);
        }

        private void CleBoitierBtr_OnValueChanged(object sender)
        {
            StepIsValid(FormStep.Etape11);
        }

        private void SetRawScannedIdentifiant(object sender, string e)
        {
            // The raw scanned text is passed unchanged to the view model's ApplyScanResult.
            _comptPoseVm.ApplyScanResult(e);
        }
    }
}
