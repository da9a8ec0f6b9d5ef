/*
 * Shows one section's documents as a vertical stack of tranche headers, folder headers and file
 * views. Each constructor picks a different view model subclass and binds it. When the page
 * appears it subscribes to the view model's property changes and then awaits its Initialize. Each
 * Documents change rebuilds the stack. Every file's delete action first asks the user to confirm
 * and then hands the command parameter to the view model.
 */
using belvaRix.Contracts.Enum;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.Documents;
using dralaVia.Mobile.ViewModels.Documents.DocumentList;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Documents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentListBySectionView : ContentPage
    {
        readonly DocumentListBySectionViewModel _vm;
        /// <summary>
        /// The expression body builds a new Command on every read, so each file view model gets its
        /// own instance, and all of them route to DeletePieceJointe.
        /// </summary>
        private Command DeleteCommand => new Command(async _ => await DeletePieceJointe(_));

        public DocumentListBySectionView(int affaireId, string groupLibelle)
        {
            _vm = new BranchementPiecesJointesViewModel(affaireId, groupLibelle);
            BindingContext = _vm;
            InitializeComponent();
        }

        public DocumentListBySectionView(int affaireId, string numCommande, CommandeDocumentSectionEnum documentType)
        {
            _vm = new CommandesListViewModel(affaireId, numCommande, documentType);
            BindingContext = _vm;
            InitializeComponent();
        }

        public DocumentListBySectionView(int affaireId, int etapeKey, string libelle)
        {
            _vm = new AffaireFilesListViewModel(affaireId, etapeKey, libelle);
            BindingContext = _vm;
            InitializeComponent();
        }

        public DocumentListBySectionView(int affaireId, int etapeKey, int workflowId)
        {
            _vm = new AffaireFilesListViewModel(affaireId, etapeKey, workflowId);
            BindingContext = _vm;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            MessageBox.IsVisible = false;

            // Subscribing before Initialize lets the Documents change raised during loading
            // rebuild the stack. The handler is removed in OnDisappearing, so each appearance adds
            // it exactly once.
            _vm.PropertyChanged += VmOnPropertyChanged;
            // IsBusy is left alone here: bound to the RefreshView's IsRefreshing, setting it would run
            // RefreshCommand beside Initialize, two loads writing the same files at once.
            await _vm.Initialize();

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            _vm.PropertyChanged -= VmOnPropertyChanged;
            base.OnDisappearing();
        }

        void VmOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DocumentListBySectionViewModel.Documents))
            {
                // Clearing first makes every Documents notification a full rebuild, so repeated
                // loads do not duplicate views.
                DocumentStack.Children.Clear();
                foreach (var vmDocument in _vm.Documents)
                {
                    // Each tranche header is followed by that tranche's folders. The document's
                    // own folders come after all its tranches, and they are added even when it has
                    // no tranches.
                    if (vmDocument.Tranches.Any())
                    {
                        foreach (var vmDocTranche in vmDocument.Tranches)
                        {
                            var trancheView = new DocumentTrancheHeaderView
                            {
                                BindingContext = vmDocTranche
                            };

                            DocumentStack.Children.Add(trancheView);

                            AddFolders(vmDocTranche.Folders);
                        }
                    }

                    AddFolders(vmDocument.Folders);
                }
            }
        }

        void AddFolders(IList<DocumentDetailsFolder> folders)
        {
            // A null or empty folder list adds nothing, so callers can pass the folder list of any
            // tranche or document unchecked.
            if (folders == null || !folders.Any())
                return;

            // Un document est composé d'un certain nombre de dossiers, on déclare une View par dossier
            foreach (var folder in folders)
            {
                // A folder's header goes in before its files, so files appear below the folder
                // they belong to.
                var folderView = new DocumentFolderHeaderView(folder);
                DocumentStack.Children.Add(folderView);

                // Des dossiers peuvent ne pas avoir de fichiers associés
                if (folder.Files != null && folder.Files.Any())
                {
                    foreach (RemoteFileViewModel vmRemoteFile in folder.Files)
                    {
                        // The button on the file view triggers this command; deletion goes through
                        // the page's confirmation rather than straight to the view model.
                        vmRemoteFile.DeleteCommand = DeleteCommand;

                        var remoteFileView = new RemoteFileView(vmRemoteFile, true);
                        DocumentStack.Margin = new Thickness(0, 0, 0, 20);
                        DocumentStack.Children.Add(remoteFileView);
                    }
                }
            }
        }

        async Task DeletePieceJointe(object commandParameter)
        {
            var choice = await DisplayAlert("Suppression de pièce jointe", "Voulez-vous vraiment supprimer cette pièce jointe ?", "Supprimer", "Annuler");
            // DisplayAlert returns true only when "Supprimer" is tapped; "Annuler" or dismissing
            // returns false and nothing is deleted.
            if (!choice)
                return;

            await _vm.DeletePieceJointe(commandParameter);
        }
    }
}
