/*
 * Keeps the repository's list of files for each marquage-piquetage record in step with the server.
 * Offline reads return repository rows. Online reads fetch the list through
 * MarquagePiquetageService, reconcile the repository in RefreshDatas on a thread-pool task, stamp
 * the sync time, then append files still marked Created locally. SyncForAffaire runs the same
 * reconciliation for every record of an affaire, grouped by FkIdMarquagePiquetage. The remaining
 * members pass size, local path and totals through to the repository, and DeleteAll removes
 * downloaded copies from the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.Services.Externes;

namespace dralaVia.Mobile.Core.Services.Files
{
    public class MarquagePiquetageFilesService: DataServiceBase
    {
        private readonly MarquagePiquetageService _mpService;
        private readonly MarquagePiquetageFilesRepository _repo;
        private int DelayRefresh { get; } = 360;

        public MarquagePiquetageFilesService(ILifetimeScope scope) : base(scope)
        {
            _mpService = Scope.Resolve<MarquagePiquetageService>();
            _repo = Scope.Resolve<MarquagePiquetageFilesRepository>();
        }

        public async Task<IEnumerable<IMarquagePiquetageFileLocal>> MarquagePiquetageAsync(int id, CancellationToken ctk = default)
        {
            var localFiles = GetLocalMarquagePiquetageFiles(id);
            if (!ConnectivityService.IsConnected)
            {
                return localFiles;
            }

            var remoteFiles = await GetRemoteMarquagePiquetageFiles(id, ctk);
            if (remoteFiles is null)
            {
                return localFiles;
            }

            // Example: the repository holds ids 1 (synced) and 5 (Created), and the server returns
            // 1 and 2. RefreshDatas adds 2 and drops 5 from its list while keeping 5's row, giving
            // 1 and 2, and the Created filter here appends 5, giving 1, 2, 5.
            var localNews = localFiles.Where(x => x.SyncStatus == SyncStatus.Created);
            return remoteFiles.Concat(localNews);
        }

        public async Task SyncForAffaire(int affaireId, CancellationToken ctk = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                return;
            }

            // The returned list is discarded: only the repository changes and the sync timestamps
            // matter here.
            await GetRemoteMarquagePiquetageAffaireFiles(affaireId, ctk);
        }

        private async Task<IEnumerable<IMarquagePiquetageFileLocal>> GetRemoteMarquagePiquetageAffaireFiles(int affaireId, CancellationToken ctk = default)
        {
            IEnumerable<IMarquagePiquetageFile> fetched = null;
            try
            {
                // Any exception, cancellation included, is only logged. The null result then makes
                // the method return null with no repository change.
                fetched = await _mpService.AffaireFiles(affaireId, ctk);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            if (fetched == null)
            {
                return null;
            }

            // Grouping reconciles each record against its own local rows. A record with no files
            // on the server forms no group, so its stale local rows are left alone.
            var grouppedFiles = fetched.GroupBy(x => x.FkIdMarquagePiquetage);
            List<IMarquagePiquetageFileLocal> result = new List<IMarquagePiquetageFileLocal>();
            foreach (var group in grouppedFiles)
            {
                // Groups run one after another, each awaited before the next starts.
                var r = await Task.Run(() => RefreshDatas(group, group.Key));

                result.AddRange(r);
                // The timestamp, in UTC, is written only after that group has been reconciled.
                _mpService.LastFilesSyncSet(group.Key, DateTime.UtcNow);
            }

            return result;
        }

        private async Task<IEnumerable<IMarquagePiquetageFileLocal>> GetRemoteMarquagePiquetageFiles(int id, CancellationToken ctk = default)
        {
            IEnumerable<IMarquagePiquetageFile> fetched = null;
            try
            {
                fetched = await _mpService.Files(id, ctk);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
            }

            if (fetched == null)
            {
                // Null signals a failed fetch so the caller falls back to local files. An empty
                // server list instead deletes every local row not marked Created.
                return null;
            }

            var r = await Task.Run(() => RefreshDatas(fetched, id));
            _mpService.LastFilesSyncSet(id, DateTime.UtcNow);

            return r;
        }

        private IEnumerable<IMarquagePiquetageFileLocal> GetLocalMarquagePiquetageFiles(int id)
        {
            try
            {
                return _repo.AllByIdMarquage(id);
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                // Unlike remote fetches, a local read failure reaches the caller after logging.
                throw;
            }
        }

        private List<IMarquagePiquetageFileLocal> RefreshDatas(IEnumerable<IMarquagePiquetageFile> fetched, int id)
        {
            var fetchedIds = new HashSet<int>();
            var locals = _repo.AllByIdMarquage(id).ToList();
            var localIds = new HashSet<int>(locals.Select(x => x.Id));
            var pendingIds = new HashSet<int>(locals.Where(x => x.SyncStatus == SyncStatus.Created).Select(x => x.Id));

            foreach (var file in fetched.ToArray())
            {
                fetchedIds.Add(file.Id);
                // Known ids are skipped, so server-side changes to existing files are not copied
                // into the repository. Only new ids are added, and each added row joins the
                // returned list.
                if (localIds.Contains(file.Id))
                {
                    continue;
                }

                locals.Add(_repo.Add(file));
            }

            // The ids are snapshotted before the loop, so the in-memory list entry is removed for
            // each id. The repository row is removed too, unless it is still marked Created.
            foreach (var delId in localIds.Where(b => !fetchedIds.Contains(b)).ToArray())
            {
                locals.RemoveAll(b => b.Id == delId);
                if (!pendingIds.Contains(delId))
                {
                    _repo.DeleteById(delId);
                }
            }

            return locals;
        }

        public void SizeSet(int id, long size)
        {
            _repo.SizeSet(id, size);
        }

        public string LocalPathGet(int id)
        {
            return _repo.LocalPathGet(id);
        }

        public IMarquagePiquetageFileLocal LocalPathSet(int id, string path)
        {
            return _repo.LocalPathSet(id, path);
        }

        public long TotalForAffaire(int id)
        {
            return _repo.TotalForAffaire(id);
        }

        public async Task DeleteAll(int affaireId, IFileSystem fileSystem, CancellationToken ctk = default)
        {
            var children = AllDownloaded(affaireId).ToArray();
            foreach (var child in children)
            {
                // The path is captured before it is cleared so the file can still be located.
                var localPath = child.LocalPath;
                // The path is cleared first, so the row reads as not downloaded even if the file
                // is missing or deletion fails.
                LocalPathSet(child.Id, null);
                var local = await fileSystem.GetFileFromPathAsync(localPath, ctk);
                // A file already gone from the device is skipped silently.
                if (local != null)
                {
                    await local.DeleteAsync(ctk);
                }
            }
        }

        public IReadOnlyList<IMarquagePiquetageFileLocal> AllDownloaded(int id)
        {
            return _repo.AllDownloaded(id);
        }
    }
}
