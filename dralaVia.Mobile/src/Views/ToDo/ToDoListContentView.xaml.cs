using System;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.MarquagePiquetage;
using dralaVia.Mobile.Views.PointArret;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.ToDo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToDoListContentView : ContentView, IFlowControl
    {
        private bool tapLock;

        private ToDoListViewModel ToDoListViewModel => BindingContext as ToDoListViewModel;

        public bool TapLock
        {
            get => tapLock;
            // The change notification fires only when the value actually changes.
            protected set
            {
                if (tapLock == value)
                    return;
                tapLock = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Static, so one value is shared by every instance; it is set only after the chooser is
        /// pushed.
        /// </summary>
        public static bool Sync { get; set; }

        public ToDoListContentView()
        {
            InitializeComponent();
        }

        private async void ToDoAddBtn_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            var animation = AnimationHelper.TapButtonAnimation(sender);

            // When offline, only an alert is shown and no page opens.
            if (!ToDoListViewModel.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert("Alert", "Cette fonctionnalité n'est pas disponible en mode hors ligne", "Continuer");
            }
            else if (ToDoListViewModel?.ModeAffaire == true)
            {
                // Without an affaire id nothing is pushed, but the lock is still released below.
                if (ToDoListViewModel.AffaireId.HasValue)
                {
                    await animation;
                    await Navigation.PushModalAsync(new ToDoChooseView(ToDoListViewModel.AffaireId.Value, ToDoListViewModel.ToDoUnique));
                    Sync = true;
                }
            }

            // Awaiting the animation on every path keeps taps locked until it finishes.
            await animation;
            TapLock = false;
        }

        private async void ToDoItemView_Tapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;
            if (sender is PointArretToDoItemView pointArretView)
            {
                if (pointArretView.BindingContext is ToDoItemViewModel prmVm)
                    await Navigation.PushAsync(new PointArretReponseView(prmVm.PointArret));
            }
            else if (sender is ToDoItemView v && v.BindingContext is ToDoItemViewModel vm)
            {
                if (vm.Type == ToDoType.MarquagePiquetage)
                {
                    // The affaire is loaded first so that AffaireId and NumeroIEP are filled
                    // before the page is built.
                    await vm.LoadAffaire();
                    await Navigation.PushAsync(new MarquagePiquetage_ReferenceGU(vm.AffaireId, vm.NumeroIEP, vm.Id, true, vm.CanWrite));
                }
                else
                {
                    await Navigation.PushModalAsync(new ToDoEditView(vm));
                }
            }

            // Runs for every sender, including ones that matched no branch.
            Navigation.FlagToRefresh();
            TapLock = false;
        }
    }
}
