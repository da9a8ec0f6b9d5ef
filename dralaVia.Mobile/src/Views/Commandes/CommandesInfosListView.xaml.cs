using belvaRix.Contracts.Api;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Commandes;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Commandes
{
    /// <summary>
    /// Basic information of every order of an affaire; an order opens its details.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommandesInfosListView : ContentPage, IFlowControl
    {
        private readonly int _affaireId;
        private readonly CommandesViewModel _viewModel;
        private bool _isInitialized;

        public bool TapLock { get; set; }

        public CommandesInfosListView(int affaireId)
        {
            _affaireId = affaireId;
            _viewModel = new CommandesViewModel(affaireId);
            BindingContext = _viewModel;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;
                await _viewModel.LoadCommandesInfos(false);
            }

            base.OnAppearing();
        }

        private async void CommandeInfoItemView_OnTapped(object sender, CommandeBasicInfo commande)
        {
            if (TapLock || commande == null) return;
            TapLock = true;
            try
            {
                await AnimationHelper.TapButtonAnimation(sender);
                // The details are read from the information this list has just cached.
                await Navigation.PushAsync(new CommandeInfoDetailsView(_affaireId, commande.NumeroCommande));
            }
            finally
            {
                TapLock = false;
            }
        }
    }
}
