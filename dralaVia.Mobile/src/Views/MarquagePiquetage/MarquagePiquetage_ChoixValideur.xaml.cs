/*
 * Lets the user pick a Valideur and submit the marquage piquetage attestation through the shared
 * MarquagePiquetageViewModel. On appearing, the page loads the Valideur list, and tapping an item
 * calls SetValideur. Submitting shows a warning if no Valideur is set. Otherwise it locks taps,
 * asks for confirmation, saves with the Envoyé action, then pops the marquage piquetage pages.
 */
using System;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_ChoixValideur : ContentPageBase
    {
        MarquagePiquetageViewModel _vm;
        bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Raises a change notification only when the value actually changes.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }

        }
        public MarquagePiquetage_ChoixValideur(MarquagePiquetageViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            InitializeComponent();
            // Must follow InitializeComponent, because the named MessageBox element exists only
            // after the XAML is loaded.
            MessageBoxContainer = MessageBox;
        }
        protected override async void OnAppearing()
        {
            // The list is awaited before base.OnAppearing runs.
            await _vm.InitListeValideur();            
            base.OnAppearing();
        }

        async void Soumettre_OnClicked(object sender, EventArgs e)
        {
            // Repeat taps are ignored while a submission is in progress.
            if (TapLock)
                return;
            if (!_vm.HasValideur)
            {
                _vm.MessageBox.SetMessage(Models.MessageType.Warning, "Aucun Valideur Choisi");
                _vm.MessageBox.Visible = true;
                return;
            }
            TapLock = true;
            var animation = AnimationHelper.TapButtonAnimation(sender);
            if (!await DisplayAlert("Soumettre à validation", "Vous allez envoyer l'attestation de marquage piquetage pour validation. Vous ne pourrez plus la modifier", "OK", "ANNULER"))
            {
                // Cancelling releases the lock so the user can submit again.
                TapLock = false;
                return;
            }
            await _vm.Save(MarquagePiquetageAction.Envoyé);
            await animation;
            await PopAllMarquagePiquetage();
            TapLock = false;

        }

        void ChoixValideur_OnItemTapped(object sender, EventArgs e)
        {
            _vm.SetValideur();
        }
    }
}
