using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    /// <summary>
    /// Overview of a network affaire: its steps (MP, contrôles, AAT, RC), its documents, which can
    /// all be downloaded for offline use, and its photos, to which the user can add.
    /// </summary>
    public class AffaireDetailsReseauViewModel : AffaireDetailsViewModel
    {
        private IConnectivityService ConnectivityService => Scope.Resolve<IConnectivityService>();
        private FileSyncManager FileSyncManager => Scope.Resolve<FileSyncManager>();

        private AffairePartialViewModel _affairePartialViewModel;
        private ObservableCollection<PieceJointeFileViewModel> _photos;
        private bool _isDownloadingFiles;
        private bool _isDownloadingPhotos;
        private bool _isSending;
        private string _progress;
        private HashSet<int> _filesToDownload = new HashSet<int>();
        private int _filesToDownloadCount;

        public AffairePartialViewModel AffairePartialViewModel
        {
            get => _affairePartialViewModel;
            set { if (Equals(_affairePartialViewModel, value)) return; _affairePartialViewModel = value; OnPropertyChanged(); }
        }

        public bool CanReadMarquagePiquetage => Affaire != null && (Affaire.CanReadMarquagePiquetageTravaux || Affaire.CanReadMarquagePiquetageEtude);

        public bool DisplayAat => Affaire != null && Affaire.CanReadAAT;

        public bool DisplayRc => Settings.Current.CanAccessRC;

        public bool DisplayEtapes => CanReadMarquagePiquetage || DisplayControles || DisplayAat || DisplayRc;

        /// <summary>
        /// Dematerialised orders need both the user's right and the feature being on.
        /// </summary>
        public bool CanSeeCommandes => Settings.Current.CanDisplayCommandes && Scope.Resolve<IInfoApp>().EnableErc;

        public bool DisplayPhotos => Affaire != null;

        public bool CanDownload => !IsDownloadingFiles;

        public bool IsDownloadingFiles
        {
            get => _isDownloadingFiles;
            set { if (_isDownloadingFiles == value) return; _isDownloadingFiles = value; OnPropertyChanged(); OnPropertyChanged(nameof(CanDownload)); }
        }

        public string Progress
        {
            get => _progress;
            set { if (string.Equals(_progress, value, StringComparison.Ordinal)) return; _progress = value; OnPropertyChanged(); }
        }

        public ObservableCollection<PieceJointeFileViewModel> Photos
        {
            get => _photos;
            set { if (Equals(_photos, value)) return; _photos = value; OnPropertyChanged(); }
        }

        public bool IsDownloadingPhotos
        {
            get => _isDownloadingPhotos;
            set { if (_isDownloadingPhotos == value) return; _isDownloadingPhotos = value; OnPropertyChanged(); }
        }

        public bool IsSending
        {
            get => _isSending;
            set { if (_isSending == value) return; _isSending = value; OnPropertyChanged(); }
        }

        protected override Task LoadDetails(IAffaire affaire, bool force)
        {
            AffairePartialViewModel = new AffairePartialViewModel(affaire);
            Photos = new ObservableCollection<PieceJointeFileViewModel>(
                (affaire.PiecesJointesPhotos ?? new List<IPieceJointe>()).Select(p => new PieceJointeFileViewModel(p, affaire.NumAffaire)));

            OnPropertyChanged(nameof(CanReadMarquagePiquetage));
            OnPropertyChanged(nameof(DisplayAat));
            OnPropertyChanged(nameof(DisplayEtapes));
            OnPropertyChanged(nameof(DisplayPhotos));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Turns on the affaire's file sync and queues every document not yet on the device;
        /// Progress counts them as they arrive.
        /// </summary>
        public async Task DownloadAllFiles()
        {
            if (Affaire == null || IsDownloadingFiles) return;
            if (!CanStartDownload()) return;

            IsDownloadingFiles = true;
            try
            {
                AffaireService.AutoSyncEnabledSet(Affaire.Id, true);

                var missing = await FileSyncManager.DetermineMissingAffaireDocuments(Affaire.Id, CancellationTokenSource.Token);
                if (missing == null || !missing.Any())
                {
                    MessageBox.SetMessage(MessageType.Info, "Tous les documents de l'affaire sont déjà téléchargés.", true);
                    IsDownloadingFiles = false;
                    return;
                }

                _filesToDownload = new HashSet<int>(missing.Select(m => m.Id));
                _filesToDownloadCount = _filesToDownload.Count;
                Progress = $"0/{_filesToDownloadCount}";

                FileSyncManager.OnAffaireDocumentDownloaded -= OnAffaireDocumentDownloaded;
                FileSyncManager.OnAffaireDocumentDownloaded += OnAffaireDocumentDownloaded;
                await FileSyncManager.ScheduleMissingAffaireDocumentsDownloads(Affaire.Id, CancellationTokenSource.Token);
            }
            catch (TaskCanceledException)
            {
                IsDownloadingFiles = false;
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Erreur de communication avec le serveur..");
                IsDownloadingFiles = false;
            }
        }

        private void OnAffaireDocumentDownloaded(object sender, IAffaireFileLocal file)
        {
            if (file == null || !_filesToDownload.Remove(file.Id)) return;

            Device.BeginInvokeOnMainThread(() =>
            {
                Progress = $"{_filesToDownloadCount - _filesToDownload.Count}/{_filesToDownloadCount}";
                if (_filesToDownload.Any()) return;

                FileSyncManager.OnAffaireDocumentDownloaded -= OnAffaireDocumentDownloaded;
                IsDownloadingFiles = false;
                MessageBox.SetMessage(MessageType.Success, "Les documents de l'affaire sont téléchargés.", true);
            });
        }

        /// <summary>
        /// Downloads the photos not yet on the device, one after the other.
        /// </summary>
        public async Task DownloadAllPhotos()
        {
            if (Photos == null || IsDownloadingPhotos) return;
            if (!CanStartDownload()) return;

            IsDownloadingPhotos = true;
            try
            {
                foreach (var photo in Photos.ToList())
                {
                    await photo.GetLocalPathOrDownload();
                }
            }
            finally
            {
                IsDownloadingPhotos = false;
            }
        }

        public Task TakePhoto() => SendPhoto(media => media.TakePhoto());

        /// <summary>
        /// "Ajouter une pièce jointe": a picture picked from the device.
        /// </summary>
        public Task PickPhoto() => SendPhoto(media => media.PickPhoto());

        private async Task SendPhoto(Func<IDeviceMedia, Task<belvaRix.Contracts.Model.UploadPieceJointe>> getMedia)
        {
            if (Affaire == null || IsSending) return;
            if (!ViewModelHelper.CheckInternetAvailability(ConnectivityService, MessageBox)) return;

            var pieceJointe = await getMedia(Scope.Resolve<IDeviceMedia>());
            // Cancelled by the user.
            if (pieceJointe == null) return;

            IsSending = true;
            try
            {
                var sent = await AffaireService.UploadPhoto(Affaire.Id, pieceJointe, CancellationTokenSource.Token);
                if (sent != null)
                {
                    Photos.Add(new PieceJointeFileViewModel(sent, Affaire.NumAffaire));
                }

                MessageBox.SetMessage(MessageType.Success, "La photo a été envoyée.", true);
            }
            catch (TaskCanceledException) { }
            catch (ApiTimeoutException)
            {
                MessageBox.SetMessage(MessageType.Warning, "Temps d'attente du serveur dépassé.");
            }
            catch (ApiException)
            {
                MessageBox.SetMessage(MessageType.Warning, "La photo n'a pas pu être envoyée.");
            }
            finally
            {
                IsSending = false;
            }
        }

        /// <summary>
        /// Needs a connection, and Wi-Fi when the preferences ask downloads to wait for it.
        /// </summary>
        private bool CanStartDownload()
        {
            var connectivityService = ConnectivityService;
            if (!ViewModelHelper.CheckInternetAvailability(connectivityService, MessageBox)) return false;

            if (Settings.Current.DownloadSyncMode == DownloadSyncModeEnum.WifiOnly && connectivityService.State != ConnectivityState.WiFi)
            {
                MessageBox.SetMessage(MessageType.Info, "Les téléchargements sont réservés au Wi-Fi (voir les préférences).", false);
                return false;
            }

            return true;
        }
    }
}
