/*
 * Presents one OGED attachment from a document group as a remote file. At construction it works
 * out whether a local copy exists, whether the file still needs uploading and whether the user may
 * delete it. Download, path storage and deletion go through IDownloadService and
 * BranchementPjFilesService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Helpers;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.ViewModels.Documents;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public class BranchementPieceJointeViewModel : RemoteFileViewModel
    {
        private readonly OgedDocumentGroupViewModel _branchementPj;
        private readonly int _affaireId;
        private readonly string _fileId;

        private ResponseValidity _deleteResponseValidity;

        public ResponseValidity DeleteResponseValidity
        {
            get => _deleteResponseValidity;
            set
            {
                // Skips the assignment and OnPropertyChanged when the value is unchanged, so
                // bindings are not refreshed needlessly.
                if (Equals(_deleteResponseValidity, value))
                {
                    return;
                }

                _deleteResponseValidity = value;
                OnPropertyChanged();
            }
        }

        private BranchementPjFilesService BranchementPjFilesService => Scope.Resolve<BranchementPjFilesService>();
        public SyncStatus SyncStatus { get; }

        public BranchementPieceJointeViewModel(OgedDocumentGroupViewModel branchementPj, int affaireId,
            string affaireNumAffaire, bool isDeletableByUser) : base(branchementPj.OgedPj.Title, null)
        {
            NumAffaire = affaireNumAffaire;
            _affaireId = affaireId;
            _branchementPj = branchementPj;
            var pj = _branchementPj.OgedPj;
            RawFilename = pj.Name;
            // Type label and raw file name go on two lines, e.g. "Plan" and "a.pdf" give
            // "Plan\na.pdf".
            SubTitle = pj.TypeDocLabel + "\n" + RawFilename;

            _fileId = pj.Id;
            // Looks the local copy up by the attachment's IdLocal; a null or empty result marks
            // the file as not local.
            var localPath = BranchementPjFilesService.LocalPathGet(pj.IdLocal);
            IsLocal = !string.IsNullOrEmpty(localPath);
            LocalPath = localPath;
            SyncStatus = pj.SyncStatus;

            // Both Added and ToUpload count as pending upload; any other status leaves ToUpload
            // false.
            ToUpload = SyncStatus == SyncStatus.Added || SyncStatus == SyncStatus.ToUpload;
            // Deletion needs both the caller's permission flag and an attachment type accepted by
            // PiecesJointesTypesHelper; TypeCodeDoc is cast to the enum first.
            IsDeletable =
                isDeletableByUser &&
                PiecesJointesTypesHelper.IsDeletablePjType((TypeCodeDocumentOgedEnum) pj.TypeCodeDoc);

            DeleteResponseValidity = new ResponseValidity(true, new List<string>());
        }

        /// <summary>
        /// Leaves _branchementPj unset, so the file hooks need the full constructor.
        /// </summary>
        public BranchementPieceJointeViewModel()
        {
        }

        protected override string GetLocalPathFromDb()
        {
            return BranchementPjFilesService.LocalPathGet(_branchementPj.OgedPj.Id);
        }

        protected override string GenerateLocalPath()
        {
            // The file name is the attachment Id followed directly by its Name, e.g. Id "42" and
            // Name "plan.pdf" give "42plan.pdf", so attachments sharing a name still differ.
            return AffaireFileStoragePathGenerator.GenerateBranchementPieceJointePath(NumAffaire,
                _branchementPj.NumeroPrestation,
                _branchementPj.OgedPj.Id + _branchementPj.OgedPj.Name);
        }

        protected override async Task DownloadFile(string finalPath)
        {
            var downloadService = Scope.Resolve<IDownloadService>();
            await downloadService.GetBranchementPieceJointeAsync(_branchementPj.OgedPj, _affaireId, finalPath,
                CancellationTokenSource.Token);
        }

        protected override void SetFileInfo(string toPath)
        {
            BranchementPjFilesService.SetLocalPath(_fileId, toPath);
            BranchementPjFilesService.SizeSet(_fileId, FileService.FileLength(toPath));
        }

        public async Task<ResponseValidity> DeletePieceJointe()
        {
            // A non-deletable attachment gets an invalid response at once, without touching
            // IsLoading or the service.
            if (!IsDeletable)
            {
                return new ResponseValidity(false, $"Vous ne pouvez pas supprimer cette pièce jointe");
            }

            try
            {
                IsLoading = true;

                var result = await Scope.Resolve<BranchementPjFilesService>().DeleteByOgedId(_branchementPj.OgedPj);

                return result;
            }
            finally
            {
                // Runs even when the delete throws, so IsLoading never stays true after the call
                // ends.
                IsLoading = false;
            }
        }
    }
}
