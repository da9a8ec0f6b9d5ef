/*
 * Represents the amendment document of an order history entry. The file is downloaded by the Id
 * and Value of DocAvenant. Its local path and size are stored through AvenantFileService under the
 * history entry's own Id, not the document's.
 */
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public class AvenantFileViewModel : RemoteFileViewModel
    {
        private readonly string _numCommande;
        private AvenantFileService AvenantFileService => Scope.Resolve<AvenantFileService>();
        public ApiAffaireCommandHistoDetail AffaireCommandHisto { get; }

        /// <summary>
        /// Uses the base parameterless constructor, so no title or local path is passed up;
        /// _numCommande only feeds the generated storage path.
        /// </summary>
        public AvenantFileViewModel(ApiAffaireCommandHistoDetail affaireCommandHisto, string numCommande)
        {
            _numCommande = numCommande;
            AffaireCommandHisto = affaireCommandHisto;
        }

        protected override string GetLocalPathFromDb()
        {
            return AvenantFileService.LocalPathGet(AffaireCommandHisto.Id);
        }

        protected override string GenerateLocalPath()
        {
            return AffaireFileStoragePathGenerator.GenerateAvenantFilePath(_numCommande, AffaireCommandHisto);
        }

        protected override async Task DownloadFile(string finalPath)
        {
            var downloadService = Scope.Resolve<IDownloadService>();
            // DocAvenant must be set, since its Id and Value are read here before any download
            // starts.
            var doc = AffaireCommandHisto.DocAvenant;
            await downloadService.GetPieceJointeAsync(finalPath, doc.Id, doc.Value, CancellationTokenSource.Token);
        }

        protected override void SetFileInfo(string toPath)
        {
            AvenantFileService.SetLocalPath(AffaireCommandHisto.Id, toPath);
            AvenantFileService.SizeSet(AffaireCommandHisto.Id, FileService.FileLength(toPath));
        }
    }
}
