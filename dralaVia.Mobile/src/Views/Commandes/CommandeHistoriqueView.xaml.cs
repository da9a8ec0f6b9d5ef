/*
 * Shows the history of one order and opens an amendment file when its row is tapped. The
 * constructor builds the view model from the affaire id and order number and binds it before the
 * XAML loads, and OnAppearing then initializes the view model. The tap handler uses TapLock to
 * ignore taps while one is being handled, gets the file's local path, and passes it to an
 * IFileService resolved from the application's Autofac scope.
 */
using Autofac;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.ViewModels.Commandes;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Commandes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommandeHistoriqueView : ContentPage, IFlowControl
    {
        private readonly CommandeHistoriqueViewModel _commandeHistoriqueViewModel;
        private ILifetimeScope _scope;
        /// <summary>
        /// Read from the application on first use and cached after that.
        /// </summary>
        private ILifetimeScope Scope => _scope ?? (_scope = ((App)Application.Current).ApplicationScope);

        public CommandeHistoriqueView(int affaireId, string numCommande)
        {
            _commandeHistoriqueViewModel = new CommandeHistoriqueViewModel(affaireId, numCommande);
            // Set before InitializeComponent so the XAML bindings find the view model as soon as
            // they are created.
            BindingContext = _commandeHistoriqueViewModel;
            InitializeComponent();
            Title = "Commande n°" + numCommande;
        }

        protected override async void OnAppearing()
        {
            await _commandeHistoriqueViewModel.Initialize();
            base.OnAppearing();
        }

        private bool _tapLock;
        public bool TapLock
        {
            get => _tapLock;
            set
            {
                if (_tapLock == value)
                {
                    return;
                }
                _tapLock = value;
                OnPropertyChanged(nameof(TapLock));
            }
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (TapLock)
            {
                return;
            }
            // Set before any await, so a second tap during the animation or the download returns
            // at once.
            TapLock = true;
            var fileVm = (AvenantFileViewModel)((VisualElement)sender).BindingContext;
            // A row with no amendment document releases the lock and does nothing.
            if (fileVm.AffaireCommandHisto.DocAvenant == null)
            {
                TapLock = false;
                return;
            }
            await AnimationHelper.TapButtonAnimation(sender);
            await fileVm.GetLocalPathOrDownload();
            // An empty path opens no preview, but the lock is still released below.
            if (!string.IsNullOrEmpty(fileVm.LocalPath))
            {
                Scope.Resolve<IFileService>().PreviewFile(fileVm.AffaireCommandHisto.Version, fileVm.LocalPath);
            }
            TapLock = false;
        }
    }
}
