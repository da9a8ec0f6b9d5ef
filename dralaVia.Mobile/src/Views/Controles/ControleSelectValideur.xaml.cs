/*
 * Page for choosing or clearing the validator of a control and then sending it. It uses the
 * ControleDetailsViewModel it receives as its binding context and also hands it to the modal
 * validator list page. The TapLock flag keeps a second tap from starting a handler while another
 * is still running. After a confirmed and successful send, it removes the control wizard pages and
 * this page from the stack, then pops once more.
 */
using System.Linq;
using System.Threading.Tasks;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Controles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControleSelectValideur : ContentPage, IFlowControl
    {
        private readonly ControleDetailsViewModel _controleDetailsViewModel;

        public ControleSelectValideur(ControleDetailsViewModel controleDetailsViewModel)
        {
            _controleDetailsViewModel = controleDetailsViewModel;

            BindingContext = controleDetailsViewModel;
            InitializeComponent();
        }

        bool tapLoc;
        public bool TapLock
        {
            get { return tapLoc; }
            set
            {
                if (tapLoc == value)
                    return;

                tapLoc = value;
                // Raises change notification so anything bound to TapLock sees the new state.
                OnPropertyChanged("TapLock");
            }
        }

        private void RemoveValideur_OnClicked(object sender, System.EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;
            _controleDetailsViewModel.RemoveValideur();
            TapLock = false;
        }

        private async void SelectValideur_OnClicked(object sender, System.EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;
            // The lock stays set until the modal push completes, so a double tap cannot open two
            // list pages.
            await Navigation.PushModalAsync(new ControleValideurListView(_controleDetailsViewModel));
            TapLock = false;
        }

        private async void SendButton_OnClicked(object sender, System.EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;

            // The finally block releases the lock on every exit path: cancelled confirmation,
            // failed send, success or exception.
            try
            {
                var validationSuccessful = await DisplayAlert("Envoyer", "Vous allez envoyer votre contrôle. Vous ne pourrez plus le modifier. Êtes - vous sûr(e) ? ", "Confirmer", "Annuler");
                if (validationSuccessful == false)
                    return;

                // A send that returns false keeps the user on this page.
                if (await _controleDetailsViewModel.Send() == false)
                    return;

                await NavigateBackToAffaire();
            }
            finally
            {
                TapLock = false;
            }
        }

        private async Task NavigateBackToAffaire()
        {
            // Iterates over a reversed copy, so removing pages does not change the sequence being
            // walked.
            var pages = Navigation.NavigationStack.Reverse().ToList();

            foreach (var page in pages)
            {
                if (page is NewControleStep1)
                    Navigation.RemovePage(page);

                if (page is NewControleStep2)
                    Navigation.RemovePage(page);

                if (page is NewControleStep3)
                    Navigation.RemovePage(page);

                if (page is ControleSelectValideur)
                    Navigation.RemovePage(page);
            }

            await Navigation.PopAsync();
        }


    }
}
