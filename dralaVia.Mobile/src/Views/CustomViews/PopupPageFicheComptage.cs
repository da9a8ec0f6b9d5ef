using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;

namespace dralaVia.Mobile.Views.FicheComptage
{
    /// <summary>
    /// A fiche comptage form in steps (its view model an FcPageViewModelBase): the step tabs
    /// (ToEtape_OnTapped) and the "next" button (ToNextStep) move between steps, each step checked
    /// by StepIsValid before going past it; the last step's button runs Valider_OnClicked.
    /// </summary>
    public abstract class PopupPageFicheComptage : PopupPage
    {
        protected abstract bool StepIsValid(FormStep etape);

        protected abstract void Valider_OnClicked(object sender, EventArgs e, Task animation);

        private FcPageViewModelBase StepViewModel => BindingContext as FcPageViewModelBase;

        /// <summary>
        /// Tells why a scanned identifier was refused (the view model's ScanAlert).
        /// </summary>
        protected Task InvalidScanAlert(object sender, string message)
        {
            return DisplayAlert("Scan invalide", message, "OK");
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// A tab goes back to its step at once; going forward, every step on the way must be valid.
        /// </summary>
        protected void ToEtape_OnTapped(object sender, EventArgs e)
        {
            var vm = StepViewModel;
            if (vm == null || !(sender is TabView tab)) return;

            var target = tab.LinkedStep;
            for (var step = vm.CurrentStep; step < target; step++)
            {
                if (!StepIsValid(step)) return;
            }

            vm.CurrentStep = target;
        }

        protected void ToNextStep(object sender, EventArgs e)
        {
            var vm = StepViewModel;
            if (vm == null || TapLock) return;

            if (!StepIsValid(vm.CurrentStep)) return;

            if (vm.IsLastStep)
            {
                Valider_OnClicked(sender, e, AnimationHelper.TapButtonAnimation(sender));
            }
            else
            {
                vm.ToNextStep();
            }
        }
    }
}
