/*
 * Popup page for editing one Consuel: the constructor wraps the given consuel in its own view
 * model at step one and binds the page to it. The number field is checked on step one and on each
 * change to it. Validating marks the consuel modified, puts it back into the parent view model as
 * its only Consuel and closes the popup once the task state validates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheComptageConsuel : PopupPageFicheComptage
    {
        private readonly FicheComptageViewModel _fcVm;
        private readonly ConsuelViewModel       _consuelVm;

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Skipping unchanged values avoids raising PropertyChanged when nothing changed.
                if (_tapLock == value)
                {
                    return;
                }

                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
        private bool _tapLock;

        public FicheComptageConsuel(FicheComptageViewModel fcVm, IConsuel consuel)
        {
            // A null fcVm returns before the binding and InitializeComponent run.
            if (fcVm == null)
            {
                return;
            }

            _fcVm      = fcVm;
            _consuelVm = new ConsuelViewModel(consuel)
            {
                CurrentStep = FormStep.Etape1
            };

            BindingContext = _consuelVm;

            InitializeComponent();
        }

        protected override bool StepIsValid(FormStep etape)
        {
            if (etape == FormStep.Etape1)
            {
                // The number is checked against NumeroConsuelElement; step one passes only when no
                // result comes back.
                var validationResult = FicheComptageValidationHelper.ValidateProperty<string>(NumeroConsuelElement, _ => _consuelVm.NumeroConsuel, _fcVm, (IConsuelViewModel)BindingContext).ToList();
                return validationResult.IsNullOrEmpty();
            }

            // Every step other than step one counts as valid.
            return true;
        }

        protected override async void Valider_OnClicked(object sender, System.EventArgs e, Task animation)
        {
            // TapLock ignores further taps while the awaits below are pending.
            if (TapLock)
            {
                return;
            }

            TapLock = true;

            ((Consuel)_consuelVm.Consuel).IsModified = true;
            // The whole list is replaced by a single new wrapper around the edited consuel.
            _fcVm.Consuels = new List<IConsuelViewModel> { new ConsuelViewModel(_consuelVm.Consuel) };
            _fcVm.UpdateConsuelsFromVm();
            await animation;

            // On failed validation the popup stays open, and resetting TapLock lets the user tap
            // again.
            if (_fcVm.ValidateAndUpdateTaskState(TypeTachesAEffectuer.Consuel))
            {
                await Navigation.PopModalAsync();
            }

            TapLock = false;
        }

        private void NumeroConsuel_OnValueChanged(object sender)
        {
            // The step-one check runs again on each change to the number.
            StepIsValid(FormStep.Etape1);
        }
    }
}
