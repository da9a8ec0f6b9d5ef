/*
 * Wraps one safety coordination file as a remote file. No service is consulted to find an existing
 * copy. New paths and sizes are written through AffaireFilesService under the file's IdDocument.
 * That service is resolved once and kept.
 */
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    /// <summary>
    /// View model for a safety coordination file; its stored path comes from the file record.
    /// </summary>
    public class CoordinationSecuriteFileViewModel: RemoteFileViewModel
    {
        private readonly ICoordinationSecuriteFileLocal _coordinationSecuriteFile;
        private readonly int _fileId;
        private AffaireFilesService _affaireFilesService;

        /// <summary>
        /// Resolves the service from Scope on first use and reuses that instance afterwards.
        /// </summary>
        private AffaireFilesService AffaireFilesService => _affaireFilesService ??
                                                           (_affaireFilesService = Scope
                                                               .Resolve<AffaireFilesService>());

        public CoordinationSecuriteFileViewModel(ICoordinationSecuriteFileLocal file, string affaireNumAffaire) :
            base(file.Name, file.LocalPath)
        {
            NumAffaire = affaireNumAffaire;
            // The record key is IdDocument rather than an Id, and SetFileInfo uses it for both
            // path and size.
            _fileId = file.IdDocument;
            _coordinationSecuriteFile = file;
        }

        protected override string GetLocalPathFromDb()
        {
            // Returns null when no file object was given; otherwise it returns the value held on
            // that object at the time of the call.
            return _coordinationSecuriteFile?.LocalPath;
        }

        protected override string GenerateLocalPath()
        {
            return AffaireFileStoragePathGenerator.GenerateCoordinationSecuriteFilePath(NumAffaire, _coordinationSecuriteFile);
        }

        protected override async Task DownloadFile(string finalPath)
        {
            var downloadService = Scope.Resolve<IDownloadService>();
            await downloadService.GetCoordinationSecuriteFileAsync(_coordinationSecuriteFile, finalPath, CancellationTokenSource.Token);
        }

        protected override void SetFileInfo(string toPath)
        {
            AffaireFilesService.LocalPathSet(_fileId, toPath);
            AffaireFilesService.SizeSet(_fileId, FileService.FileLength(toPath));
        }
    }
}
