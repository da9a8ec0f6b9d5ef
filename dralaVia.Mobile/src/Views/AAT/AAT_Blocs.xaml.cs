/*
 * A Xamarin.Forms page shows an attestation's number and a tranche name, with buttons that open
 * sub-pages or save a draft. Every sub-page gets the same AatViewModel instance, so their edits
 * land in one shared object. Each handler returns at once if TapLock is set, sets it, awaits its
 * work, then clears it, so taps made during the await are ignored.
 */
using Xamarin.Forms.Xaml;
using dralaVia.Mobile.ViewModels.AAT;
using Xamarin.Forms;
using dralaVia.Mobile.Views.Utils;

namespace dralaVia.Mobile.Views.AAT
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AAT_Blocs : ContentPageBase
    {
        private bool _tapLock;

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Skipping equal values means PropertyChanged fires only on a real lock or unlock.
                if (_tapLock == value)
                {
                    return;
                }
                _tapLock = value;
                OnPropertyChanged("TapLock");
            }
        }
        private readonly AatViewModel _vm;
        public AAT_Blocs(AatViewModel vm, string trancheName)
        {
            _vm = vm;
            // The binding context is set before InitializeComponent, so the bindings it creates
            // resolve against the view model from the start.
            BindingContext = _vm;
            InitializeComponent();
            // The named elements title and TrancheName only exist after InitializeComponent has
            // run.
            title.Text = _vm.NumeroAffaire;
            TrancheName.Text = trancheName;
        }

        private async void InformationsGeneralesButton_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushModalAsync(new AAT_InformationsGenerales(_vm));
            TapLock = false;
        }

        private async void SchemaUnifilaireButton_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushModalAsync(new AAT_SchemaUnifilaire(_vm));
            TapLock = false;
        }

        private async void EtatChantierButton_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushModalAsync(new AAT_EtatChantier(_vm));
            TapLock = false;
        }

        private async void Button_OnClicked(object sender, System.EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            // Saves with the draft status and stays on this page.
            await _vm.Save(belvaRix.Contracts.Enum.AAT.TypeStatusAttestationAchevementTravauxEnum.Brouillon);
            TapLock = false;
        }

        private async void PiecesJointesbutton_OnTapped(object sender, System.EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushModalAsync(new AAT_PiecesJointes(_vm));
            TapLock = false;
        }

        private async void Signer_OnClicked(object sender, System.EventArgs e)
        {
            if (TapLock) return;
            TapLock = true;
            // Unlike the other handlers, this one plays no tap animation and pushes onto the
            // navigation stack instead of opening a modal page.
            await Navigation.PushAsync(new AAT_ChoixValideur(_vm));
            TapLock = false;
        }
    }
}
