/*
 * Popup form for recording the removal of a circuit breaker. The given breaker is wrapped in a
 * DisjoncteurDeposeViewModel that starts at step one and serves as the page's BindingContext.
 * Scanned text goes to that view model, and its ScanAlert event is answered with an invalid-scan
 * alert. Fields are checked as their values change and again per step. On validation, the edited
 * breaker is pushed back into the parent FicheComptageViewModel, and the modal closes only if the
 * parent accepts the task state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.FicheComptage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageDeposeDisjoncteur : PopupPageFicheComptage
    {
        #region Fields and properties

        private readonly FicheComptageViewModel _fcVm;
        private readonly DisjoncteurDeposeViewModel _disjDeposeVm;

        /// <summary>
        /// Blocks repeated taps while Valider is running; the setter raises PropertyChanged only
        /// when the value actually changes.
        /// </summary>
        private bool tapLock;
        public override bool TapLock
        {
            get => tapLock;
            protected set
            {
                if (tapLock == value) return;
                tapLock = value;
                OnPropertyChanged();
            }
        }
        #endregion


        public FicheComptageDeposeDisjoncteur(FicheComptageViewModel fcVm, IDisjoncteur disjoncteur)
        {
            // With a null parent view model the constructor stops here, so no view model,
            // BindingContext or XAML components are set up.
            if (fcVm == null) return;
            _fcVm = fcVm;
            _disjDeposeVm = new DisjoncteurDeposeViewModel(disjoncteur, fcVm.ConstructeurDisjoncteurList)
            {
                CurrentStep = FormStep.Etape1
            };

            _disjDeposeVm.ScanAlert += async (s, e) =>
            {
                await InvalidScanAlert(s, e);
            };

            BindingContext = _disjDeposeVm;
            InitializeComponent();
        }

        #region Events
        protected override bool StepIsValid(FormStep etape)
        {
            var results = new List<string>();

            // Etape1 checks the constructor code and Etape2 checks both identifier fields. Each
            // then jumps to Etape3, which returns true only when no messages were collected.
            // Called with Etape3 directly, the list is still empty, so that step always passes.
            switch (etape)
            {
                case FormStep.Etape1:
                    results = FicheComptageValidationHelper.ValidateProperty<string>(ConstructeurElement,
                    _ => _disjDeposeVm.ConstructeurCode, _fcVm, (IDisjoncteurDeposeViewModel) BindingContext).ToList();
                    goto case FormStep.Etape3;


                case FormStep.Etape2: 
                    results = FicheComptageValidationHelper.ValidateProperty(IdentifiantElement,
                        _ => _disjDeposeVm.Identifiant,_fcVm, (IDisjoncteurDeposeViewModel) BindingContext).ToList();
                    
                    results.AddRange(FicheComptageValidationHelper.ValidateProperty(IdentifiantCleElement,
                        _ => _disjDeposeVm.IdentifiantCle,_fcVm, (IDisjoncteurDeposeViewModel) BindingContext));
                    goto case FormStep.Etape3;

                case FormStep.Etape3:
                    return results.IsNullOrEmpty();

                default:
                    // Any step other than the three handled above is rejected.
                    throw new ArgumentOutOfRangeException(nameof(etape), etape, null);
            }
        }



        protected override async void Valider_OnClicked(object sender, EventArgs e, Task animation)
        {
            // A second tap while the first is still running is ignored.
            if (TapLock) return;
            TapLock = true;

            ((Disjoncteur)_disjDeposeVm.DisjoncteurDepose).IsModified = true;
            // The edited breaker is flagged as modified and handed over as a one-item list. Each
            // item is wrapped in a new DisjoncteurDeposeViewModel before the parent copies
            // breakers back from its view models.
            _fcVm.DisjoncteurDeposesViewModel.Init<Disjoncteur>(new List<Disjoncteur> { (Disjoncteur)_disjDeposeVm.DisjoncteurDepose }, d => new DisjoncteurDeposeViewModel(d));
            _fcVm.UpdateDisjoncteursFromVm();

            // The parent's task check runs only after the animation finishes. If that check fails,
            // the page stays open for correction.
            await animation;
            if (_fcVm.ValidateAndUpdateTaskState(TypeTachesAEffectuer.DeposeDisjoncteur))
            {
                await Navigation.PopModalAsync();
            }

            // The lock is released whether or not the page closed.
            TapLock = false;
        }

        private void Identifiant_OnValueChanged(object sender)
        {
            // Revalidates the field as soon as it changes; the returned messages are not used
            // here.
            FicheComptageValidationHelper.ValidateProperty(sender, _ => _disjDeposeVm.Identifiant, _fcVm, (IDisjoncteurDeposeViewModel)BindingContext);
        }

        private void IdentifiantCle_OnValueChanged(object sender)
        {
            FicheComptageValidationHelper.ValidateProperty(sender, _ => _disjDeposeVm.IdentifiantCle, _fcVm, (IDisjoncteurDeposeViewModel)BindingContext);
        }

        private void Constructeur_OnValueChanged(object sender)
        {
            FicheComptageValidationHelper.ValidateProperty<string>(
                sender,
                _ => _disjDeposeVm.ConstructeurCode,
                _fcVm, (IDisjoncteurDeposeViewModel) BindingContext);
        }

        private void SetRawScannedIdentifiant(object sender, string e)
        {
            // The raw scanned string goes straight to the view model, which applies it to the
            // breaker.
            _disjDeposeVm.ApplyScanResult(e);
        }
        #endregion
    }
}
