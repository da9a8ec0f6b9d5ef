/*
 * Runs a six-step popup form that records a circuit breaker being fitted on a counting sheet. The
 * constructor wraps the given breaker in a DisjoncteurPoseViewModel, makes it the binding context
 * and routes its scan alerts to InvalidScanAlert. Each field's change handler revalidates the step
 * that owns that field through StepIsValid. Changing the pole count or the calibre rebuilds the
 * dependent picker lists. Valider_OnClicked, guarded by TapLock, pushes the breaker into the sheet
 * view model and closes the page only when the sheet accepts the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptagePoseDisjoncteur : PopupPageFicheComptage
    {
        private readonly FicheComptageViewModel _fcVm;
        private readonly DisjoncteurPoseViewModel _disjPoseVm;

        /// <summary>
        /// Backs TapLock, so taps that arrive while a validation is still running are ignored until
        /// it ends.
        /// </summary>
        private bool _tapLock;

        public override bool TapLock
        {
            get => _tapLock;
            protected set => SetProperty(ref _tapLock, value);
        }

        public FicheComptagePoseDisjoncteur(FicheComptageViewModel fcVm, IDisjoncteur disjoncteur)
        {
            if (fcVm == null) return;

            _fcVm = fcVm;
            // The form always opens on Etape1, and the manufacturer choices come from the sheet
            // view model's list.
            _disjPoseVm = new DisjoncteurPoseViewModel(disjoncteur, fcVm.ConstructeurDisjoncteurList) { CurrentStep = FormStep.Etape1};
            _disjPoseVm.ScanAlert += async (s, e) => await InvalidScanAlert(s, e);
            BindingContext = _disjPoseVm;

            InitializeComponent();
        }

        /// <summary>
        /// Picks the input elements that belong to the given step, collects the errors
        /// ValidateProperty returns for each one, and treats the step as valid when nothing was
        /// collected. Etape2 and Etape5 each check two fields, and an unknown step throws.
        /// </summary>
        protected override bool StepIsValid(FormStep etape)
        {
            List<string> errors;
            switch (etape)
            {
                case FormStep.Etape1:
                    errors = FicheComptageValidationHelper.ValidateProperty(ConstructeurElement, _ => _disjPoseVm.ConstructeurCode, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList();
                    break;
                case FormStep.Etape2:
                    errors = FicheComptageValidationHelper.ValidateProperty(IdentifiantElement, _ => _disjPoseVm.Identifiant, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList();
                    errors.AddRange(FicheComptageValidationHelper.ValidateProperty(IdentifiantCleElement, _ => _disjPoseVm.IdentifiantCle, _fcVm, (IDisjoncteurPoseViewModel)BindingContext));
                    break;
                case FormStep.Etape3:
                    errors = FicheComptageValidationHelper.ValidateProperty(TypeEmplacementElement, _ => _disjPoseVm.TypeEmplacement, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList();
                    break;
                case FormStep.Etape4:
                    errors = FicheComptageValidationHelper.ValidateProperty(TypeNbPoleElement, _ => _disjPoseVm.TypeNbPole, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList();
                    break;
                case FormStep.Etape5:
                    errors = FicheComptageValidationHelper.ValidateProperty(TypeCalibreElement, _ => _disjPoseVm.TypeCalibre, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList();
                    errors.AddRange(FicheComptageValidationHelper.ValidateProperty(TypeReglageElement, _ => _disjPoseVm.TypeReglage, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList());
                    break;
                case FormStep.Etape6:
                    errors = FicheComptageValidationHelper.ValidateProperty(TypeNatureProtectionElement, _ => _disjPoseVm.TypeNatureProtection, _fcVm, (IDisjoncteurPoseViewModel)BindingContext).ToList();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(etape), etape, null);
            }

            return errors.IsNullOrEmpty();
        }

        /// <summary>
        /// Takes the lock, marks the breaker modified and hands it to the sheet before validating.
        /// Every exit path waits for the animation and then releases the lock.
        /// </summary>
        protected override async void Valider_OnClicked(object sender, EventArgs e, Task animation)
        {
            if (TapLock) return;
            TapLock = true;

            ((Disjoncteur)_disjPoseVm.DisjoncteurPose).IsModified = true;
            // Replaces the sheet's breaker-pose list with this single breaker, wrapped in a new
            // view model built from it.
            _fcVm.DisjoncteurPosesViewModel.Init(new List<Disjoncteur> { (Disjoncteur)_disjPoseVm.DisjoncteurPose }, d => new DisjoncteurPoseViewModel(d));
            // Only the last step is checked here. On failure the sheet is not updated and the page
            // stays open.
            if (!StepIsValid(FormStep.Etape6))
            {
                await animation;
                TapLock = false;
                return;
            }

            _fcVm.UpdateDisjoncteursFromVm();

            await animation;

            // The page closes only when the sheet reports the PoseDisjoncteur task as valid.
            // Otherwise the user stays on the form with the lock released.
            if (_fcVm.ValidateAndUpdateTaskState(TypeTachesAEffectuer.PoseDisjoncteur)) 
                await Navigation.PopModalAsync();

            TapLock = false;
        }

        /// <summary>
        /// The field handlers ignore the bool that StepIsValid returns.
        /// </summary>
        private void Constructeur_OnValueChanged(object sender) => StepIsValid(FormStep.Etape1);

        private void Identifiant_OnValueChanged(object sender) => StepIsValid(FormStep.Etape2);
        private void IdentifiantCle_OnValueChanged(object sender) => StepIsValid(FormStep.Etape2);

        private void TypeEmplacement_OnValueChanged(object sender) => StepIsValid(FormStep.Etape3);

        /// <summary>
        /// The calibre choices are filtered by the pole count's text only when step 4 is valid. The
        /// regulation list is rebuilt either way.
        /// </summary>
        private void TypeNbPole_OnValueChanged(object sender)
        {
            if (StepIsValid(FormStep.Etape4))
                _disjPoseVm.TypeCalibreList =
                    DescriptionConditionalHelper.GetPickerItemsFromEnum<belvaRix.Contracts.Enum.FicheComptage.TypeCalibreDisjoncteur>(_disjPoseVm.TypeNbPole.ToString());

            UpdateTypeReglageFromTypeCalibreAndTypeNbPole();
        }

        /// <summary>
        /// Rebuilds the regulation choices before revalidating step 5, which also checks
        /// TypeReglage.
        /// </summary>
        private void TypeCalibre_OnValueChanged(object sender)
        {
            UpdateTypeReglageFromTypeCalibreAndTypeNbPole();
            StepIsValid(FormStep.Etape5);
        }

        private void TypeReglage_OnValueChanged(object sender) => StepIsValid(FormStep.Etape5);

        private void TypeNatureProtection_OnValueChanged(object sender) => StepIsValid(FormStep.Etape6);

        /// <summary>
        /// The filter key is the calibre's text followed directly by the pole count's text, with no
        /// separator.
        /// </summary>
        private void UpdateTypeReglageFromTypeCalibreAndTypeNbPole()
        {
            _disjPoseVm.TypeReglageList =
                DescriptionConditionalHelper
                    .GetPickerItemsFromEnum<belvaRix.Contracts.Enum.FicheComptage.TypeReglageDisjoncteurEnum>(
                        _disjPoseVm.TypeCalibre.ToString() + _disjPoseVm.TypeNbPole);
        }

        /// <summary>
        /// Passes the raw scanned text unchanged to the view model, which applies the scan result.
        /// </summary>
        private void SetRawScannedIdentifiant(object sender, string e)
        {
            _disjPoseVm.ApplyScanResult(e);
        }
    }
}
