/*
 * Drives a multi-step form page. OnAppearing takes the view model from BindingContext, initializes
 * it once with the constructor's arguments and then releases TapLock, which the constructor set so
 * that no tap is handled before then. The nature, conjointe, disjointe and next-step handlers
 * check and set TapLock, so overlapping taps are dropped while an animation, a modal or a save is
 * running. ToNextStep checks the current step with StepIsValid. It then either advances Etape
 * through ToEtape_OnTapped or, from Etape3, pushes the inventory page, and it saves after each
 * move. The modal pages opened here receive the same view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using dralaVia.Mobile.Core.Database;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_ReferenceGU : ContentPageBase
    {
        private readonly int? _mpId;
        private readonly int _affId;
        private MarquagePiquetageViewModel _vm;
        private readonly string _numeroAffaire;
        private readonly bool _haveValideurRole;
        private bool _cameFromError;
        private readonly Dictionary<TypeMarquagePiquetage, bool> _canWrite;
        private readonly bool _isEtude;
        private bool _tapLock;

        /// <summary>
        /// Raises the change notification only when the value actually changes, so bindings are not
        /// refreshed by a repeated set.
        /// </summary>
        public sealed override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
        
        public MarquagePiquetage_ReferenceGU(int idAffaire, string numeroAffaire, int? marquageId, bool haveValideurRole, Dictionary<TypeMarquagePiquetage, bool> canWrite, bool isEtude = false, bool cameFromError = false)
        {
            _numeroAffaire = numeroAffaire;
            _mpId = marquageId;
            _affId = idAffaire;
            _haveValideurRole = haveValideurRole;
            _cameFromError = cameFromError;
            _isEtude = isEtude;
            _canWrite = canWrite;
            InitializeComponent();
            MessageBoxContainer = MessageBox;
            FormPanelContainer = FormPanel;
            // Held until OnAppearing finishes, so taps that arrive before the view model is
            // initialized are ignored.
            TapLock = true;
        }

        private async void NatureTravaux_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            // The animation starts now and runs while the nature is handled, and
            // HandleNatureTravaux awaits it at the end.
            Task animation = AnimationHelper.TapButtonAnimation(sender);
            if (sender is StepButton button && button.Arg is TypeNatureTravauxEnum natureTravaux)
            {
                await HandleNatureTravaux(natureTravaux, animation);
            }
            TapLock = false;
        }

        private async Task HandleNatureTravaux(TypeNatureTravauxEnum natureTravaux, Task animation)
        {
            if (natureTravaux == TypeNatureTravauxEnum.IndirecteSousTerreCollective || natureTravaux == TypeNatureTravauxEnum.IndirecteSousTerreForage)
            {
                await ToModalChooseTechniques(natureTravaux);
            }
            else if (natureTravaux == TypeNatureTravauxEnum.AerienPoteaux || natureTravaux == TypeNatureTravauxEnum.Bouchon)
            {
                // For these two natures, every entry that FormPanel returns for
                // CheckBoxOptions.True and that is a StepButton gets unchecked. Other DrawerButton
                // kinds are left as they are.
                foreach (DrawerButton item in FormPanel.GetEntries(CheckBoxOptions.True))
                {
                    if (item is StepButton button)
                    {
                        button.IsChecked = false;
                    }
                }
            }
            else
            {
                // Any other nature is ticked (its techniques chosen) or unticked.
                await ChooseTechniqueSubscription(natureTravaux, animation);
            }
            // Awaited after each branch, so the caller does not release TapLock before the tap
            // animation ends.
            await animation;
        }

        
        protected override async void OnAppearing()
        {
            try
            {
                // Initialization runs only on the first appearance, and later appearances reuse
                // the stored view model.
                if (_vm == null)
                {
                    _vm = (MarquagePiquetageViewModel) BindingContext;
                    await _vm.Initialize(_affId, _numeroAffaire, _mpId, _haveValideurRole, _isEtude, _canWrite);
                }

                if (_cameFromError)
                {
                    // Cleared before acting, so a later appearance does not reset the form to
                    // Etape1 again.
                    _cameFromError = false;
                    _vm.Etape = FormStep.Etape1;
                    this.RemovePagesTo<MarquagePiquetage_ReferenceGU>(this, true);
                }

                base.OnAppearing();
            }
            finally
            {
                // Placed in finally so the page becomes tappable even if Initialize throws.
                TapLock = false;
            }
        }

        private async void ConjointeButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            Task animation = AnimationHelper.TapButtonAnimation(sender);
            // Falls back to BindingContext when OnAppearing has not yet stored the view model.
            _vm = _vm ?? (MarquagePiquetageViewModel) BindingContext;
            // The type is only set as temporary here, and the choose-elements modal then works on
            // this same view model.
            _vm.SetTemporaryTypeDt(TypeDtDictEnum.Conjointe);
            await animation;
            await ToModalChooseElements();
            TapLock = false;
        }
        
        private async void DisjointeButton_OnTapped(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            Task animation = AnimationHelper.TapButtonAnimation(sender);
            _vm = _vm ?? (MarquagePiquetageViewModel) BindingContext;
            _vm.SetTemporaryTypeDt(TypeDtDictEnum.Disjointe);
            await animation;
            await ToModalChooseElements();
            TapLock = false;
        }

        private async Task ToModalChooseElements()
        {
            await Navigation.PushModalAsync(new MarquagePiquetage_ChooseElements(_vm));
        }
        
        private async Task ToModalChooseTechniques(TypeNatureTravauxEnum nattrav)
        {
            await Navigation.PushModalAsync(new MarquagePiquetage_ChooseTechniques(_vm, nattrav));
        }

        private void ToEtape_OnTapped(object sender, EventArgs e)
        {
            FormStep etap;
            TabView tab = sender as TabView;
            
            // A TabView sender jumps to its LinkedStep. Any other sender moves to the next
            // FormStep by numeric value, so a step whose value is 1 becomes the step whose value
            // is 2.
            etap = (FormStep) (tab != null ? (int) tab.LinkedStep : (int) _vm.Etape + 1);
            _vm.Etape = etap;
        }
        
        private async void ToNextStep(object sender, EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            Task animation = AnimationHelper.TapButtonAnimation(sender);
            FormStep step = _vm.Etape;
            // Hides any earlier error before validating, so a step that passes leaves no stale
            // message.
            _vm.MessageBox.Visible = false;
            
            if (StepIsValid(step))
            {
                // Etape3 does not advance Etape. It awaits the animation, pushes the inventory
                // page, saves and returns early, so the shared ending below is skipped.
                if (step == FormStep.Etape3)
                {
                    await animation;
                    await Navigation.PushAsync(new MarquagePiquetage_InventaireReseauxExploitants(_vm));
                    // Save runs only after the push completes, with Etape still unchanged.
                    await _vm.Save(MarquagePiquetageAction.SwitchStep);
                    TapLock = false;
                    return;
                }
                // Etape is advanced before Save is called.
                ToEtape_OnTapped(sender, e);
                await _vm.Save(MarquagePiquetageAction.SwitchStep);
            }
            else
            {
                GeneralErrorMessage();
            }
            
            await animation;
            TapLock = false;
        }
        
        private bool StepIsValid(FormStep etape)
        {
            switch (etape)
            {
                case FormStep.Etape1:
                    return _vm.IsValidStepOne;
                case FormStep.Etape2:
                    return _vm.IsValidStepTwo;
                case FormStep.Etape3:
                    return _vm.IsValidStepThree;
                // Steps other than the first three are treated as valid without any check.
                default:
                    return true;
            }
        }
        
        private void GeneralErrorMessage()
        {
            // Shows a generic incomplete-or-invalid message in the view model's message box.
            // ToNextStep hides it again on the next attempt.
            _vm.MessageBox.SetMessage(MessageType.Danger, "Saisie incomplète ou invalide", false);
            _vm.MessageBox.Visible = true;
        }

    }
}
