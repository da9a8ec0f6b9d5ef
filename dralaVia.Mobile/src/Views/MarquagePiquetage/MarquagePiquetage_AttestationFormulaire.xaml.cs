/*
 * Shows an attestation form bound to the given view model and handles its submit button. Taps are
 * debounced through TapLock; invalid input shows a danger message and leaves the page open, while
 * valid input is saved and the page is popped after the tap animation.
 */
using System;
using System.Threading.Tasks;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_AttestationFormulaire : ContentPageBase
    {
        private ExploitantAttestationViewModel _vm;

        private bool tapLocked = false;
        public override bool TapLock
        {
            get => tapLocked; protected set
            {
                // Skipping unchanged values means PropertyChanged fires only on a real change.
                if (tapLocked == value)
                {
                    return;
                }

                tapLocked = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }
        public MarquagePiquetage_AttestationFormulaire(ExploitantAttestationViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            InitializeComponent();
            // MessageBox and FormPanel are set by InitializeComponent, so they can only be handed
            // to the base page after it.
            MessageBoxContainer = MessageBox;
            FormPanelContainer = FormPanel;
        }

        private async void Button_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }

            TapLock = true;
            Task animationTask = AnimationHelper.TapButtonAnimation(sender);
            if (_vm == null)
            {
                _vm = (ExploitantAttestationViewModel)BindingContext;
            }
            if (_vm.HasError)
            {
                _vm.MessageBox.SetMessage(MessageType.Danger, "Saisie incomplète ou invalide", false);
                _vm.MessageBox.Visible = true;
                // Unlocks before returning so the user can correct the entry and tap again.
                TapLock = false;
                return;
            }

            _vm.Save();
            // Waits for the tap animation before leaving the page.
            await animationTask;
            await Navigation.PopAsync();
            TapLock = false;
        }
    }
}
