/*
 * Popup page that lists a request's attachments from a view model it shares with the
 * attachment-choice page. On appearing it loads that list. Tapping an item prepares temporary
 * attachments and opens the choice page modally. Validating saves the attachments and closes this
 * modal, with TapLock ignoring repeat taps until that finishes.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.ViewModels.AAT;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.AAT
{
	public partial class AAT_PiecesJointes : PopupPage
	{
        /// <summary>
        /// The same instance is passed to AAT_ChoixPiecesJointes, so choices made there act on this
        /// page's data.
        /// </summary>
        private readonly AatViewModel _vm;
        private bool _tapLock;

        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                if (_tapLock != value)
                {
                    _tapLock = value;
                    OnPropertyChanged(nameof(TapLock));
                }
            }
        }

        public AAT_PiecesJointes(AatViewModel vm)
		{
            _vm = vm;
            BindingContext = _vm;
            Title = "Pièces Jointes";
			InitializeComponent();
		}

        protected override async void OnAppearing()
        {
            // The list is loaded before base.OnAppearing runs.
            await _vm.InitListePiecesJointes();
            base.OnAppearing();
        }

        private async void JoinFile_OnTapped(object sender, System.EventArgs e)
        {
            var argument = ((TappedEventArgs)e);

            // The tap parameter must be an IPieceJointeDemandeeAat, or the cast throws.
            _vm.InitPiecesJointesTemporary((IPieceJointeDemandeeAat)argument.Parameter);
            await Navigation.PushModalAsync(new AAT_ChoixPiecesJointes(_vm));
        }

        private async void Valider_OnClicked(object sender, System.EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;

            // The animation starts before the save so both run together, and it finishes before
            // the modal closes.
            var task = AnimationHelper.TapButtonAnimation(sender);
            _vm.SavePiecesJointes();
            await task;
            await Navigation.PopModalAsync();

            TapLock = false;
        }
    }
}
