/*
 * Wraps one IMarquagePiquetageFileLocal as a remote file. Path generation and download reuse the
 * affaire file routines. Stored path and size go through MarquagePiquetageFilesService under the
 * file Id. The File property exposes the wrapped file to bindings with change notification.
 */
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public class MarquagePiquetageFileViewModel : RemoteFileViewModel
    {
        private IMarquagePiquetageFileLocal _file;
        private readonly IAffaireFile _affaireFile;

        public int FileId { get; }

        public IMarquagePiquetageFileLocal File
        {
            get => _file;
            set
            {
                // An equal value is ignored; a different one is stored and announced with
                // OnPropertyChanged.
                if (object.Equals(_file, value))
                    return;

                _file = value;
                OnPropertyChanged();
            }
        }
        private MarquagePiquetageFilesService MarquagePiquetageFilesService => Scope.Resolve<MarquagePiquetageFilesService>();

        /// <summary>
        /// Leaves File, _affaireFile and FileId unset, so the path and download hooks need the
        /// other constructor.
        /// </summary>
        public MarquagePiquetageFileViewModel(IUploadPieceJointe uploadPieceJointe) : base(uploadPieceJointe)
        {
        }

        public MarquagePiquetageFileViewModel(IMarquagePiquetageFileLocal file, string affaireNumAffaire) :
            base(file.Name, file.LocalPath)
        {
            File = file;
            // Only ToUpload marks a pending upload here; an Added status does not.
            ToUpload = file.SyncStatus == SyncStatus.ToUpload;
            NumAffaire = affaireNumAffaire;
            // File and _affaireFile start as the same object, but the hooks keep using
            // _affaireFile even if File is later replaced.
            _affaireFile = file;
            FileId = file.Id;
        }

        protected override string GetLocalPathFromDb()
        {
            return MarquagePiquetageFilesService.LocalPathGet(_affaireFile.Id);
        }

        protected override string GenerateLocalPath()
        {
            return AffaireFileStoragePathGenerator.GenerateAffaireFilePath(NumAffaire, _affaireFile);
        }

        protected override async Task DownloadFile(string finalPath)
        {
            var downloadService = Scope.Resolve<IDownloadService>();
            await downloadService.GetAffaireFileAsync(_affaireFile, finalPath, CancellationTokenSource.Token);
        }

        protected override void SetFileInfo(string toPath)
        {
            MarquagePiquetageFilesService.LocalPathSet(FileId, toPath);
            MarquagePiquetageFilesService.SizeSet(FileId, FileService.FileLength(toPath));
        }
    }
}
