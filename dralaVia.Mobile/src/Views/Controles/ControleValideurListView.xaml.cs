/*
 * Popup page for picking a valideur from the list held by the shared details view model. On
 * appearing it waits for the view model to load valideurs, then runs the base appearing logic;
 * picking an item hands it to the view model and closes the modal, and search edits refilter the
 * list.
 */
using System;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControleValideurListView : PopupPage
    {
        private readonly ControleDetailsViewModel _controleDetailsViewModel;

        public ControleValideurListView(ControleDetailsViewModel controleDetailsViewModel)
        {
            InitializeComponent();
            _controleDetailsViewModel = controleDetailsViewModel;
            BindingContext = controleDetailsViewModel;
        }

        protected override async void OnAppearing()
        {
            await _controleDetailsViewModel.LoadValideur();
            base.OnAppearing();
        }

        private bool _tapLock;
        public override bool TapLock
        {
            get => _tapLock;
            protected set
            {
                // Unchanged values return early, so PropertyChanged fires only on a real change.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged();
            }
        }

        private async void IntervenantListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Null selection, as when the selection is cleared, is ignored.
            if (e.SelectedItem == null) return;
            // The cast throws if an item is not a ValideurModel.
            _controleDetailsViewModel.SetValideur((ValideurModel)e.SelectedItem);
            await Navigation.PopModalAsync();
        }

        private void SearchBar_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The new text is not passed; filtering relies on the view model's own state.
            _controleDetailsViewModel.FilterValideurs();
        }
    }
}
