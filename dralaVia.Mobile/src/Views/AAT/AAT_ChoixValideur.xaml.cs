/*
 * Binds the page to the given AatViewModel, loads the validator list each time the page appears,
 * and passes each tapped item to the view model; the sign button saves with the EnValidation
 * status, then opens AAT_Home for the same affaire.
 */
using belvaRix.Contracts.Enum.AAT;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_ChoixValideur : ContentPageBase
    {
        private AatViewModel _vm;
        public AAT_ChoixValideur(AatViewModel vm)
        {
            _vm = vm;
            BindingContext = _vm;
            InitializeComponent();
            // MessageBox is a named XAML element, so it only exists after InitializeComponent has
            // run.
            MessageBoxContainer = MessageBox;
        }

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Equal values return early, so PropertyChanged is raised only on a real change.
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        private bool _tapLock = false;

        protected override async void OnAppearing()
        {
            await _vm.InitListeValideur();
            base.OnAppearing();
        }

        private void ChoixValideur_OnItemTapped(object sender, System.EventArgs e)
        {
            _vm.SetValideur();
        }

        private async void Signer_OnClicked(object sender, System.EventArgs e)
        {
            // A second tap while the save and navigation are still awaited returns here instead of
            // saving twice.
            if (TapLock)
                return;
            TapLock = true;
            await _vm.Save(TypeStatusAttestationAchevementTravauxEnum.EnValidation);
            await Navigation.PushAsync(
                new AAT_Home(_vm.IdAffaire, _vm.NumeroAffaire, true, true));
            TapLock = false;
        }
    }
}
