/*
 * Passes size, local path and total queries for an affaire's commande files to
 * CommandeFilesRepository, which it receives through the constructor. DeleteAll removes every
 * downloaded copy of an affaire: for each row from AllDownloaded it clears the stored path, then
 * deletes the file from the supplied file system when one exists at that path.
 */
#region using
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

#endregion

namespace dralaVia.Mobile.Core.Services.Files
{
    public class CommandeFilesService
    {
        private readonly CommandeFilesRepository _repo;
        public CommandeFilesService(CommandeFilesRepository repo)
        {
            _repo = repo;
        }

        public void SizeSet(int id, long size)
        {
            _repo.SizeSet(id, size);
        }

        public void SetLocalPath(int id, string path)
        {
            _repo.LocalPathSet(id, path);
        }

        public string LocalPathGet(int gedDocumentId)
        {
            return _repo.LocalPathGet(gedDocumentId);
        }

        public long TotalForAffaire(int id)
        {
            return _repo.TotalForAffaire(id);
        }

        public async Task DeleteAll(int affaireId, IFileSystem fileSystem, CancellationToken ctk = default)
        {
            var fileInfos = AllDownloaded(affaireId).ToArray();
            foreach (Table_CommandeFile fileInfo in fileInfos)
            {
                // The path is kept first: fileInfo is the stored row that SetLocalPath clears.
                var localPath = fileInfo.LocalPath;
                // Clearing the path before the delete means a failed or cancelled delete leaves
                // the row marked as not downloaded while the file may remain on the device.
                SetLocalPath(fileInfo.Id, null);
                IFile file = await fileSystem.GetFileFromPathAsync(localPath, ctk);
                if (file is null)
                    continue;
                await file.DeleteAsync(ctk);
            }
        }

        public Table_CommandeFile[] AllDownloaded(int id)
        {
            return _repo.AllDownloaded(id);
        }
    }
}
