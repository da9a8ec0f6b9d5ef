/*
 * Wraps one affaire file as a remote file view model. It supplies the hooks that read its stored
 * local path, build a storage path from the affaire number and download the file. A last hook
 * records the downloaded path and size through AffaireFilesService.
 */
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public class AffaireFileViewModel : RemoteFileViewModel
    {
        private readonly IAffaireFile _affaireFile;
        /// <summary>
        /// Resolved from Scope on every access, not cached.
        /// </summary>
        private AffaireFilesService AffaireFilesService => Scope.Resolve<AffaireFilesService>();
        public int FileId { get; }

        /// <summary>
        /// Leaves _affaireFile null and FileId at 0, so the path and download hooks only work on
        /// instances built by the other constructor.
        /// </summary>
        public AffaireFileViewModel(IUploadPieceJointe uploadPieceJointe) : base(uploadPieceJointe)
        {
        }

        public AffaireFileViewModel(IAffaireFileLocal file, string affaireNumAffaire) : base(file.Name, file.LocalPath)
        {
            NumAffaire = affaireNumAffaire;
            _affaireFile = file;
            FileId = file.Id;
        }

        protected override string GetLocalPathFromDb()
        {
            return AffaireFilesService.LocalPathGet(_affaireFile.Id);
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
            // FileId is set from the same file.Id that GetLocalPathFromDb reads, so the read and
            // write hooks address the same record.
            AffaireFilesService.LocalPathSet(FileId, toPath);
            AffaireFilesService.SizeSet(FileId, FileService.FileLength(toPath));
        }
    }
}
