/*
 * Presents one GED document of an order as a remote file. The document's Value serves both as
 * display title and as the name passed to the download. Its local path and size are read and
 * written through CommandeFilesService under the document Id. Storage paths combine the affaire
 * and order numbers.
 */
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public class GedFileViewModel : RemoteFileViewModel
    {
        private readonly ApiGedDocument _gedDocument;
        private readonly string _numCommande;
        /// <summary>
        /// Resolved from Scope on every access, not cached.
        /// </summary>
        private CommandeFilesService CommandeFilesService => Scope.Resolve<CommandeFilesService>();

        public GedFileViewModel(ApiGedDocument gedDocument, string numAffaire, string numCommande) : base(
            gedDocument.Value, null)
        {
            NumAffaire = numAffaire;
            _numCommande = numCommande;
            _gedDocument = gedDocument;
        }


        protected override string GetLocalPathFromDb()
        {
            return CommandeFilesService.LocalPathGet(_gedDocument.Id);
        }

        protected override string GenerateLocalPath()
        {
            return AffaireFileStoragePathGenerator.GenerateCommandesPath(NumAffaire, _numCommande,
                _gedDocument);
        }

        protected override async Task DownloadFile(string finalPath)
        {
            var downloadService = Scope.Resolve<IDownloadService>();
            // The same download call serves avenant documents, taking a document Id plus its Value
            // as file name.
            await downloadService.GetPieceJointeAsync(finalPath, _gedDocument.Id, _gedDocument.Value,
                CancellationTokenSource.Token);
        }

        protected override void SetFileInfo(string toPath)
        {
            // Path and size are stored under the document Id.
            CommandeFilesService.SetLocalPath(_gedDocument.Id, toPath);
            CommandeFilesService.SizeSet(_gedDocument.Id, FileService.FileLength(toPath));
        }
    }
}
