using System;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Commandes;
using dralaVia.Mobile.Views.Documents;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Commandes
{
    /// <summary>
    /// Dematerialised orders of an affaire (all of them, or those of one workflow step); each
    /// opens its history or one of its kinds of documents.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommandesListView : ContentPage, IFlowControl
    {
        private readonly int _affaireId;
        private readonly CommandesViewModel _viewModel;
        private bool _isInitialized;

        public bool TapLock { get; set; }

        public CommandesListView(int affaireId, string title) : this(affaireId, null, title)
        {
        }

        public CommandesListView(int affaireId, int etapeKey, string libelle) : this(affaireId, (int?)etapeKey, libelle)
        {
        }

        private CommandesListView(int affaireId, int? etapeKey, string title)
        {
            _affaireId = affaireId;
            _viewModel = new CommandesViewModel(affaireId, etapeKey);
            BindingContext = _viewModel;
            InitializeComponent();
            Title = title;
        }

        protected override async void OnAppearing()
        {
            if (!_isInitialized)
            {
                _isInitialized = true;
                await _viewModel.LoadCommandes(false);
            }

            base.OnAppearing();
        }

        private async Task Open(object sender, Func<ApiAffaireCommande, Page> page)
        {
            if (TapLock || !(((VisualElement)sender).BindingContext is ApiAffaireCommande commande)) return;
            TapLock = true;
            try
            {
                await AnimationHelper.TapButtonAnimation(sender);
                await Navigation.PushAsync(page(commande));
            }
            finally
            {
                TapLock = false;
            }
        }

        private async void Historique_OnClicked(object sender, EventArgs e)
            => await Open(sender, c => new CommandeHistoriqueView(_affaireId, c.NumCommande));

        private async void RelevesVierges_OnClicked(object sender, EventArgs e)
            => await Open(sender, c => new DocumentListBySectionView(_affaireId, c.NumCommande, CommandeDocumentSectionEnum.RelevésVierges));

        private async void RelevesContradictoiresSignes_OnClicked(object sender, EventArgs e)
            => await Open(sender, c => new DocumentListBySectionView(_affaireId, c.NumCommande, CommandeDocumentSectionEnum.RelevesContradictoiresSignes));

        private async void FeuillesSignatureSessions_OnClicked(object sender, EventArgs e)
            => await Open(sender, c => new DocumentListBySectionView(_affaireId, c.NumCommande, CommandeDocumentSectionEnum.FeuillesSignatureSessions));
    }
}
