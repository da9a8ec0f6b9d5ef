/*
 * Code-behind for a list of stop points that opens creation and reply screens and refreshes the
 * list when they report back through MessagingCenter. Creating goes in two steps: a modal step
 * chooser sends "PointArretEtapeChooseReturn", and the handler for it pushes the creation view.
 * Both the creation and reply views can then send "PointArretListRefresh", which runs the view
 * model's RefreshCommand. TapLock is shared by both tap handlers, so a second tap is ignored while
 * earlier navigation is still being awaited.
 */
using System;
using System.Threading.Tasks;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Views.Utils;
using dralaVia.Mobile.ViewModels.PointArret;
using dralaVia.Mobile.ViewModels.ToDo;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointArretListContentView : ContentView
    {
        public bool TapLock
        {
            get => _tapLock;
            // Raises the change notification only when the value actually changes.
            protected set
            {
                if (_tapLock == value)
                    return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        private bool _tapLock;


        /// <summary>
        /// Is null when the binding context is some other type.
        /// </summary>
        private PointArretListViewModel PointArretListViewModel => BindingContext as PointArretListViewModel;

        public PointArretListContentView()
        {
            InitializeComponent();
        }

        private async Task PointArretEtapeChooseReturn(object args)
        {
            var detailsOrSousPhase = args as belvaRix.Contracts.Interfaces.Echanges.ICreatePointArret;
            // Drops the chooser subscription before the creation view is pushed, so a later
            // message from the chooser does not reach this handler again.
            MessagingCenter.Unsubscribe<PointArretEtapeChooseView, object>(this, "PointArretEtapeChooseReturn");
            MessagingCenterMessages.SubscribeOneTime<PointArretCreateView>(this, "PointArretListRefresh", Refresh);
            await Navigation.PushAsync(new PointArretCreateView(detailsOrSousPhase));
        }

        private void Refresh(PointArretCreateView sender)
        {
            // Unsubscribes explicitly, so each refresh message from this sender type triggers at
            // most one refresh here.
            MessagingCenter.Unsubscribe<PointArretCreateView>(this, "PointArretListRefresh");
            PointArretListViewModel.RefreshCommand.Execute(null);
        }

        private void Refresh(PointArretReponseView sender)
        {
            MessagingCenter.Unsubscribe<PointArretReponseView>(this, "PointArretListRefresh");
            PointArretListViewModel.RefreshCommand.Execute(null);
        }

        private async void CreatePaButton_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            await AnimationHelper.TapButtonAnimation(sender);
            // Offline, only the alert is shown and no subscription is made.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Cette fonctionnalité n'est pas disponible en mode hors ligne", "Continuer");
            }
            else
            {
                MessagingCenterMessages.SubscribeOneTime<PointArretEtapeChooseView, object>(this, "PointArretEtapeChooseReturn", async (s, args) => await PointArretEtapeChooseReturn(args));
                // When AffaireId has no value, GetValueOrDefault passes 0.
                await Navigation.PushModalAsync(new PointArretEtapeChooseView(PointArretListViewModel.AffaireId.GetValueOrDefault(), PointArretListViewModel.TypeDossier));
            }
            TapLock = false;
        }

        private async void PointArretItemView_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            var pointArretViewModel = (sender as PointArretItemView)?.BindingContext as ToDoItemViewModel;
            if (pointArretViewModel != null)
            {
                MessagingCenterMessages.SubscribeOneTime<PointArretReponseView>(this, "PointArretListRefresh", Refresh);
                await Navigation.PushAsync(new PointArretReponseView(pointArretViewModel.PointArret));
            }

            // Released only after the push has been awaited, so taps made during the navigation
            // are ignored.
            TapLock = false;
        }
    }
}
