/*
 * Shows a branchement's attachments grouped by tranche and folder, and rebuilds that layout in
 * code whenever the view model reports a change to PhotoCollection. The page listens to the view
 * model only while it is visible. The first appearance after construction, or after a photo has
 * been sent, loads the attachments through InitializeBranchementPj. Both pick handlers share
 * TapLock, so a second tap is ignored while a capture or pick is still running. A new photo goes
 * to a modal qualification page built on the same view model, and deleting asks for confirmation
 * before the view model removes the attachment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.Documents.Branchement;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Documents.Branchement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoAlbumBranchementView : IFlowControl
    {
        /// <summary>
        /// Taken from the BindingContext that InitializeComponent sets; the cast throws
        /// InvalidCastException if the XAML binds another type.
        /// </summary>
        readonly PhotoAlbumBranchementViewModel _vm;
        private readonly int _affaireId;
        private readonly string _numAffaire;
        private bool _tapLock;
        private bool _initialized;

        public bool TapLock { 
            get => _tapLock; 
            set
            {
                if (_tapLock == value) return;

                _tapLock = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set back to false after a photo is sent, so the next OnAppearing loads the attachments
        /// again.
        /// </summary>
        private bool _isInitialized { 
            get => _initialized; 
            set
            {
                if (_initialized == value) return;

                _initialized = value;
                OnPropertyChanged();
            }
        }



        #region properties
        /// <summary>
        /// Each read builds a new Command, so every file gets its own instance; the command
        /// parameter is passed on to DeletePieceJointe unchanged.
        /// </summary>
        private Command _deleteCommand
        {
            get
            {
                return new Command(async _ =>
                    await DeletePieceJointe(_)
                );
            }
        }
        #endregion

        #region constructors
        public PhotoAlbumBranchementView(int affaireId, string numAffaire)
        {
            _affaireId = affaireId;
            _numAffaire = numAffaire;

            InitializeComponent();

            _vm = (PhotoAlbumBranchementViewModel)BindingContext;
            _vm.HasDocuments = true;
            
        }
        #endregion

        #region "life cycle"
        protected async override void OnAppearing()
        {
            // This runs on every appearance and is matched by the removal in OnDisappearing, so
            // the handler is attached once per visible period.
            _vm.PropertyChanged += PhotoAlbumBranchementVmOnPropertyChanged;

            if (!_isInitialized)
            {
                await _vm.InitializeBranchementPj(_affaireId, _numAffaire);
                // base.OnAppearing runs only on the loading pass and only after the load has
                // finished; later appearances skip it.
                base.OnAppearing();

                _isInitialized = true;
            }
        }

        protected override void OnDisappearing()
        {
            _vm.PropertyChanged -= PhotoAlbumBranchementVmOnPropertyChanged;
            base.OnDisappearing();
        }
        #endregion

        #region initialisers
        private void PhotoAlbumBranchementVmOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored, and the whole stack is cleared before rebuilding
            // so tranches are not added twice.
            if (e.PropertyName != "PhotoCollection")
                return;

            DocumentStack.Children.Clear();

            foreach (var tranche in _vm.PhotoCollection)
            {
                var trancheHeaderStack = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                var header = new DocumentTrancheHeaderView
                {
                    BindingContext = tranche
                };

                trancheHeaderStack.Children.Add(header);

                DocumentStack.Children.Add(trancheHeaderStack);
                // Folders go inside the tranche's own stack, below its header.
                AddFolders(tranche.Folders, trancheHeaderStack);
            }
        }

        private void AddFolders(IList<DocumentDetailsFolder> folders, StackLayout layout)
        {
            // A null or empty folder list leaves the tranche with only its header.
            if (folders == null || !folders.Any())
                return;

            foreach (var folder in folders)
            {
                // Header displaying the folder name
                var folderHeader = new DocumentFolderHeaderView(folder);
                layout.Children.Add(folderHeader);

                // An empty folder still shows its header but gets no wrap layout.
                if (folder.Files == null || !folder.Files.Any())
                    continue;

                var sameFilesStack = new WrapIdenticalItemsLayout();

                foreach (var file in folder.Files)
                {
                    // Files of any other type are skipped and get no delete command.
                    if (!(file is BranchementPieceJointeViewModel documentFile))
                        continue;

                    documentFile.DeleteCommand = _deleteCommand;

                    var filePhoto = new RemotePhotoBranchementView(documentFile)
                    {
                        Margin = new Thickness(0, 0, 0, 10)
                    };
                    sameFilesStack.Children.Add(filePhoto);
                }

                layout.Children.Add(sameFilesStack);
            }
        }
        #endregion

        #region "actions"
        private async void PickPhoto_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;

            // Clearing TmpPhoto first means a cancelled capture leaves it null, so no
            // qualification page opens.
            _vm.TmpPhoto = null;
            await _vm.TakePhoto();

            if (_vm?.TmpPhoto != null)
            {
                await FinalizePhotoSending();
            }

            TapLock = false;
        }

        private async void PickFile_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;

            TapLock = true;

            // Same sequence as the camera path, with the photo chosen from the device instead.
            _vm.TmpPhoto = null;
            await _vm.PickPhoto();

            if (_vm?.TmpPhoto != null)
            {
                await FinalizePhotoSending();
            }

            TapLock = false;
        }

        private async Task FinalizePhotoSending()
        {
            _vm.IsBusy = true;
            var qualification = new PhotoQualification(_vm);

            await Navigation.PushModalAsync(qualification);
            // Marking the page uninitialized makes the attachment list reload the next time this
            // page appears, for example when the modal closes.
            _isInitialized = false;
            _vm.IsBusy = false;
        }

        private async Task DeletePieceJointe(object commandParameter)
        {
            // result is true only when "Supprimer" is chosen; "Annuler" or dismissing the dialog
            // keeps the photo.
            var result = await DisplayAlert("Suppression de photo",
                $"Voulez-vous vraiment supprimer cette photo ?", "Supprimer",
                "Annuler");

            if (!result)
                return;

            await _vm.DeletePieceJointe(commandParameter);
        }
        #endregion
    }
}
