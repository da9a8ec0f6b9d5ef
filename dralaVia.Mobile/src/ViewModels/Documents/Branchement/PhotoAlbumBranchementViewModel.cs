using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Helpers;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.FicheComptage;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Models.Documents;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Documents.Branchement
{
    /// <summary>
    /// Photo album of a connection affaire: the photos of the affaire's attachments, one group
    /// per company (the network operator first, then each contractor's service), taking or picking
    /// a new photo, qualifying and uploading it (kept on the device and sent at the next sync when
    /// the upload fails), and deleting one.
    /// </summary>
    public class PhotoAlbumBranchementViewModel : PageViewModelBase
    {
        private readonly ILifetimeScope _scope = ((App) Application.Current).ApplicationScope;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private int _affaireId;
        private string _numAffaire;
        private bool _isWorking;
        private bool _hasDocuments;
        private IList<DocumentDetailsTranche> _photoCollection;
        private IEnumerable<PrestationApi> _affairePrestations = Enumerable.Empty<PrestationApi>();

        private AffairesExterneService AffairesExterneService => _scope.Resolve<AffairesExterneService>();
        private IAffaireService AffaireService => _scope.Resolve<IAffaireService>();
        private BranchementPjRepository BranchementPjRepository => _scope.Resolve<BranchementPjRepository>();

        public ICommand RefreshCommand => new Command(async () => await Refresh(true));

        public bool IsWorking
        {
            get => _isWorking;
            set
            {
                if (_isWorking == value) return;
                _isWorking = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(NoDocumentMsgIsVisible));
            }
        }

        public bool HasDocuments
        {
            get => _hasDocuments;
            set
            {
                if (_hasDocuments == value) return;
                _hasDocuments = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(NoDocumentMsgIsVisible));
            }
        }

        public bool NoDocumentMsgIsVisible => !HasDocuments && !IsWorking;

        public IList<DocumentDetailsTranche> PhotoCollection
        {
            get => _photoCollection;
            set
            {
                if (Equals(_photoCollection, value)) return;
                _photoCollection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The affaire's services, one of which a new photo is attached to.
        /// </summary>
        public IEnumerable<PrestationApi> AffairePrestations
        {
            get => _affairePrestations;
            private set
            {
                if (Equals(_affairePrestations, value)) return;
                _affairePrestations = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The photo just taken or picked, waiting for its qualification.
        /// </summary>
        public IUploadPieceJointe TmpPhoto { get; set; }

        public async Task InitializeBranchementPj(int affaireId, string numAffaire)
        {
            _affaireId = affaireId;
            _numAffaire = numAffaire;
            await Refresh(false);
        }

        private async Task Refresh(bool force)
        {
            IsWorking = true;
            try
            {
                var oged = await AffairesExterneService.OgedDocuments(_cancellationTokenSource.Token, _affaireId, force, TypeModeleDocumentOgedEnum.None);
                if (oged == null || oged.Error)
                {
                    MessageBox.SetMessage(MessageType.Warning, oged?.ErrorInfo ?? "Impossible de récupérer les photos de l'affaire.", false);
                    MessageBox.Visible = true;
                    return;
                }

                var prestations = oged.Prestations?.ToList() ?? new List<PrestationApi>();
                AffairePrestations = prestations;

                var photos = (oged.PJs ?? new List<OgedPieceJointePpOsrApi>())
                    .Where(a => OgedEnumHelper.GetOgedDocTypeModele((TypeCodeDocumentOgedEnum) a.TypeCodeDoc) == TypeModeleDocumentOgedEnum.PhotoObservation)
                    .Select(a => new OgedDocumentGroupViewModel(a))
                    .ToList();

                var prestationNumbers = prestations.Select(a => a.NumeroPrestationOsr).ToArray();
                // Photos of no listed service belong to the network operator, whose photos the
                // user may not delete.
                var tranches = new List<DocumentDetailsTranche>
                {
                    CreateTranche("Solrenor", null, photos.Where(a => !prestationNumbers.Contains(a.NumeroPrestation)).ToList(), false)
                };
                tranches.AddRange(prestations.OrderBy(a => a.NumeroPrestationOsr)
                    .Select(a => CreateTranche(a.EntrepriseName, a.NumeroPrestationOsr,
                        photos.Where(p => p.NumeroPrestation == a.NumeroPrestationOsr).ToList(),
                        a.IsModifiableByIntervenant)));

                HasDocuments = photos.Any();
                PhotoCollection = tranches;
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur.", false);
                MessageBox.Visible = true;
            }
            finally
            {
                IsWorking = false;
            }
        }

        private DocumentDetailsTranche CreateTranche(string title, string numeroPrestation,
            IReadOnlyCollection<OgedDocumentGroupViewModel> photos, bool isDeletableByUser)
        {
            return new DocumentDetailsTranche
            {
                Title = title,
                Folders = new List<DocumentDetailsFolder>
                {
                    new DocumentDetailsFolder
                    {
                        Title = numeroPrestation,
                        Files = photos.Select(a => new BranchementPieceJointeViewModel(a, _affaireId, _numAffaire, isDeletableByUser)).ToList(),
                        FilesCount = photos.Count
                    }
                }
            };
        }

        public async Task TakePhoto()
        {
            TmpPhoto = await _scope.Resolve<IDeviceMedia>().TakePhoto();
        }

        public async Task PickPhoto()
        {
            TmpPhoto = await _scope.Resolve<IDeviceMedia>().PickPhoto();
        }

        /// <summary>
        /// Sends the qualified photo. When it cannot be sent it is kept on the device, marked to
        /// be sent, and PushPendingBranchementPj sends it at the next sync; false is then returned.
        /// </summary>
        public async Task<bool> UploadAttachement(QualifPhotoBranchementViewModel qualification)
        {
            var photo = qualification.Photo;
            var pjApi = new OgedPieceJointePpOsrApi
            {
                Title = string.IsNullOrWhiteSpace(qualification.NomPhoto) ? photo.Filename : qualification.NomPhoto,
                Name = photo.Filename,
                TypeCodeDoc = (int) qualification.TypePhoto,
                TypeDocLabel = qualification.TypePhoto.GetOgedDocName(),
                AffaireId = _affaireId,
                NumAffaire = _numAffaire,
                IdPrestation = qualification.PrestationId,
                NumeroPrestation = qualification.PrestationNumero,
                Date = DateTime.Now,
                DateC = DateTime.Now,
                LocalPath = photo.Path,
                LocalUri = photo.LocalUri
            };

            var sent = IsConnected && await AffaireService.UploadPieceJointeBranchement(pjApi, photo, _cancellationTokenSource.Token);
            if (!sent)
            {
                pjApi.Id = null;
                BranchementPjRepository.FullOgedDocuments(new[] { pjApi }, _affaireId, false);
            }

            return sent;
        }

        /// <summary>
        /// Deletes the photo the tile's command was given, then reloads the album from the
        /// device's copy.
        /// </summary>
        public async Task DeletePieceJointe(object commandParameter)
        {
            if (!(commandParameter is BranchementPieceJointeViewModel photo))
                return;

            var result = await photo.DeletePieceJointe();
            var message = result?.Content?.Messages?.FirstOrDefault();
            if (result == null || !result.IsSuccess)
            {
                MessageBox.SetMessage(MessageType.Danger, message ?? "Impossible de supprimer la photo.", false);
                MessageBox.Visible = true;
                return;
            }

            await Refresh(false);
        }
    }
}
