/*
 * Presents one attachment as a remote file whose stored path and size are kept by FileId through
 * PieceJointeService. Download and storage path use the attachment's Id and Name. The constructors
 * cover an upload object, a new photo Id, a local record that carries its path, and a remote
 * record without one.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;

namespace dralaVia.Mobile.ViewModels.RemoteFileViewModels
{
    public class PieceJointeFileViewModel : RemoteFileViewModel
    {
        private readonly IPieceJointe _pieceJointe;
        private PieceJointeService PieceJointeService => Scope.Resolve<PieceJointeService>();
        public int FileId { get; }

        public PieceJointeFileViewModel(IUploadPieceJointe uploadPieceJointe) : base(uploadPieceJointe)
        {
        }

        /// <summary>
        /// If the base already holds a LocalPath, its path and size are recorded at once under
        /// newPhotoId; _pieceJointe stays null here.
        /// </summary>
        public PieceJointeFileViewModel(IUploadPieceJointe uploadPieceJointe, int newPhotoId) : base(uploadPieceJointe)
        {
            FileId = newPhotoId;
            if (!string.IsNullOrEmpty(LocalPath))
            {
                SetFileInfo(LocalPath);
            }
        }

        /// <summary>
        /// IPieceJointeLocal is assignable to IPieceJointe, so both record constructors fill the
        /// same field; only this one passes a known local path to the base.
        /// </summary>
        public PieceJointeFileViewModel(IPieceJointeLocal file, string numAffaire) : base(file.Name, file.LocalPath)
        {
            NumAffaire = numAffaire;
            _pieceJointe = file;
            FileId = file.Id;
        }

        public PieceJointeFileViewModel(IPieceJointe pieceJointeViewModel, string numAffaire) : base(
            pieceJointeViewModel.Name, null)
        {
            FileId = pieceJointeViewModel.Id;
            _pieceJointe = pieceJointeViewModel;
            NumAffaire = numAffaire;
        }

        protected override string GetLocalPathFromDb()
        {
            return PieceJointeService.LocalPathGet(_pieceJointe.Id);
        }

        protected override string GenerateLocalPath()
        {
            // Only the affaire number and Name shape the path; the Id is not part of it.
            return AffaireFileStoragePathGenerator.GeneratePieceJointePath(NumAffaire, _pieceJointe.Name);
        }

        protected override async Task DownloadFile(string finalPath)
        {
            var downloadService = Scope.Resolve<IDownloadService>();
            await downloadService.GetPieceJointeAsync(finalPath, _pieceJointe.Id, _pieceJointe.Name,
                CancellationTokenSource.Token);
        }

        /// <summary>
        /// Sealed because a constructor calls it; an override in a subclass would run before that
        /// subclass's own constructor body.
        /// </summary>
        protected sealed override void SetFileInfo(string toPath)
        {
            PieceJointeService.LocalPathSet(FileId, toPath);
            PieceJointeService.SizeSet(FileId, FileService.FileLength(toPath));
        }
    }
}
