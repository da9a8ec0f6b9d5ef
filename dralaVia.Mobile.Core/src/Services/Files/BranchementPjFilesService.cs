/*
 * Manages the branchement attachments stored on the device, resolving the branchement web service
 * and BranchementPjRepository from the lifetime scope. Lookups and updates of size and local path
 * go straight to the repository, and the local path can be read by string or integer id.
 * DeleteByOgedId removes an attachment remotely first and then locally. DeleteAll clears every
 * downloaded copy of an affaire from both the store and the device.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

namespace dralaVia.Mobile.Core.Services.Files
{
    public class BranchementPjFilesService : DataServiceBase
    {
        private readonly BranchementPjRepository _repo;
        private readonly IWebServiceBranchement _webServiceBranchement;

        public BranchementPjFilesService(ILifetimeScope scope) : base(scope)
        {
            _webServiceBranchement = Scope.Resolve<IWebServiceBranchement>();
            _repo = Scope.Resolve<BranchementPjRepository>();
        }


        public string LocalPathGet(string id) => _repo.LocalPathGet(id);

        public string LocalPathGet(int id) => _repo.LocalPathGet(id);

        public void SizeSet(string idStr, long size)
        {
            _repo.SizeSet(idStr, size);
        }

        public void SetLocalPath(string idStr, string path)
        {
            _repo.LocalPathSet(idStr, path);
        }

        public long TotalForAffaire(int id) => _repo.TotalForAffaire(id);

        public async Task<ResponseValidity> DeleteByOgedId(OgedPieceJointePpOsrApi fileInfo, CancellationToken ctk = default)
        {
            ResponseValidity response = null;
            var piecejointeId = fileInfo?.Id;
            // A null fileInfo or Id means the attachment exists only locally, so the connectivity
            // check and the remote call are both skipped and only the local row is deleted.
            var fileInfoIdIsNull = piecejointeId == null;

            if (!ConnectivityService.IsConnected && !fileInfoIdIsNull)
            {
                return new ResponseValidity(false, "Vous devez être connecté pour supprimer une pièce jointe");
            }

            if (!fileInfoIdIsNull)
            {
                // A non-null response that is not a success is returned as it is, leaving the
                // local row in place.
                response = await _webServiceBranchement.DeletePieceJointeBranchement(fileInfo, ctk);

                if (response is null)
                    return new ResponseValidity(false, "Erreur indéterminée lors de la suppression");
            }

            // When the Id is set, response cannot be null here, because a null result already
            // returned above. The remote message is replaced by the local outcome: one or more
            // rows deleted gives success, zero rows gives the mobile error.
            if (fileInfoIdIsNull || response.IsSuccess)
            {
                var num = _repo.DeleteByOgedId(piecejointeId) > 0;
                response = new ResponseValidity(num, num ? "Suppression effectuée" : "Erreur lors de la suppression sur le mobile");
            }

            return response;

        }

        /// <summary>
        /// Recupère les piece jointe sur un id branchement
        /// </summary>
        /// <param name="affaireId"></param>
        /// <param name="pendingOnly">false=> toutes les pièces jointes, true =>seulement les notifications </param>
        /// <returns></returns>
        public IEnumerable<OgedPieceJointePpOsrApi> GetBranchementOgedDocuments(int? affaireId, bool pendingOnly, string typeModeleDoc)
        {
            return _repo.GetBranchementPjApi(affaireId, pendingOnly, typeModeleDoc);
        }

        public IReadOnlyList<Table_OgedDocument> AllDownloaded(int id)
        {
            return _repo.AllDownloaded(id);
        }

        public async Task DeleteAll(int affaireId, IFileSystem fileSystem, CancellationToken ctk = default)
        {
            var fileInfos = AllDownloaded(affaireId).ToArray();
            foreach (Table_OgedDocument fileInfo in fileInfos)
            {
                // The path is cleared before the file is removed, so the store never keeps a path
                // to a deleted file.
                // The path is kept first: fileInfo is the stored row that SetLocalPath clears.
                var localPath = fileInfo.LocalPath;
                SetLocalPath(fileInfo.Id, null);
                // A missing file only skips the delete. If cancellation stops the loop partway,
                // earlier rows stay cleared.
                IFile file = await fileSystem.GetFileFromPathAsync(localPath, ctk);
                if (file is null)
                    continue;
                await file.DeleteAsync(ctk);
            }
        }
    }
}
