/*
 * Passes file size, local path and total queries for one affaire's avenant files to
 * AvenantFileRepository, and removes downloaded copies from the device. DeleteAll walks every row
 * that AllDownloaded returns for the affaire, clearing its stored path before deleting the file
 * through the supplied file system.
 */
#region using
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
#endregion

namespace dralaVia.Mobile.Core.Services.Files
{
    public class AvenantFileService
    {
        private readonly AvenantFileRepository _avenantFileRepository;

        public AvenantFileService(AvenantFileRepository avenantFileRepository)
        {
            _avenantFileRepository = avenantFileRepository;
        }

        public void SizeSet(int id, long size)
        {
            _avenantFileRepository.SizeSet(id, size);
        }

        public void SetLocalPath(int id, string path)
        {
            _avenantFileRepository.LocalPathSet(id, path);
        }

        public string LocalPathGet(int gedDocumentId)
        {
            return _avenantFileRepository.LocalPathGet(gedDocumentId);
        }

        public long TotalForAffaire(int id)
        {
            return _avenantFileRepository.TotalForAffaire(id);
        }

        public async Task DeleteAll(int affaireId, IFileSystem fileSystem, CancellationToken ctk = default)
        {
            var fileInfos = AllDownloaded(affaireId).ToArray();
            foreach (Table_AffaireCommandHistoDetail fileInfo in fileInfos)
            {
                // The path is kept first: fileInfo is the stored row that SetLocalPath clears.
                var localPath = fileInfo.LocalPath;
                SetLocalPath(fileInfo.Id, null);
                IFile file = await fileSystem.GetFileFromPathAsync(localPath, ctk);
                // A path with no file on the device still has its row cleared; only the delete is
                // skipped. If the token cancels partway, rows already handled stay cleared.
                if (file is null)
                    continue;
                await file.DeleteAsync(ctk);
            }
        }

        public Table_AffaireCommandHistoDetail[] AllDownloaded(int id)
        {
            return _avenantFileRepository.AllDownloaded(id);
        }
    }
}
