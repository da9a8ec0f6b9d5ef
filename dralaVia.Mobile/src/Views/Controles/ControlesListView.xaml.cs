/*
 * Shows the list of controls for one affaire, using the view model that the XAML binding context
 * supplies and initializing it with the affaire id each time the page appears. Tapping the new
 * button or a list item pushes a page, and the shared TapLock flag blocks further taps while that
 * push is awaited.
 */
using System;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Controles;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControlesListView : ContentPage, IFlowControl
    {
        /// <summary>
        /// Stays 0 when the parameterless constructor is used, and that 0 is what Initialize
        /// receives.
        /// </summary>
        private readonly int _affaireId;
        private readonly ControlesListViewModel _controlesListViewModel;
        private bool _tapLock;

        public ControlesListView()
        {

            InitializeComponent();
            Title = "Contrôles chantier";
            // InitializeComponent sets the binding context from XAML, so this cast has to come
            // after it.
            _controlesListViewModel = (ControlesListViewModel) BindingContext;
        }

        public ControlesListView(int affaireId, string numeroIep) : this()
        {
            _affaireId = affaireId;
            NavigationPage.SetTitleView(this, new NavigationTitle
            {
                Title = "Contrôles chantier",
                SubTitle = numeroIep
            });
        }

        protected override async void OnAppearing()
        {
            // Runs again on every appearance, including when a page pushed from here is popped.
            await _controlesListViewModel.Initialize(_affaireId);
            base.OnAppearing();
        }

        private async void NewControle_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;
            
            await AnimationHelper.TapButtonAnimation(sender);
            await Navigation.PushAsync(new NewControleStep1(_affaireId));

            TapLock = false;
        }

        public bool TapLock
        {
            get => _tapLock;
            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (_tapLock == value) return;
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private async void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (TapLock || e.SelectedItem == null)
                return;

            TapLock = true;

            await Navigation.PushAsync(
                new ControleDetailsView(
                    new ControleChantierStarterViewModel((ControleChantierViewModel)e.SelectedItem,
                        _controlesListViewModel.Affaire)));

            // Clearing the selection lets the same item be picked again; the null event this
            // raises is ignored by the check above.
            ControlesView.SelectedItem = null;

            TapLock = false;
        }
    }
}
