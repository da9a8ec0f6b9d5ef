/*
 * Keeps the local store of files attached to an affaire in step with the web service, and tracks
 * each file's size and local path. Reads fall back to the repository when offline. When online,
 * StoreAffaireFileLocals reconciles the fetched list into the repository and then stamps the
 * affaire's last file sync. DeleteAll removes downloaded copies from the device and clears their
 * stored paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Helpers;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

namespace dralaVia.Mobile.Core.Services.Files
{
    public class AffaireFilesService : DataServiceBase
    {
        readonly AffairesService _affService;
        readonly AffaireFilesRepository _repo;
        readonly IWebServiceAffaires _webServiceAffaires;

        public AffaireFilesService(ILifetimeScope scope) : base(scope)
        {
            _webServiceAffaires = Scope.Resolve<IWebServiceAffaires>();
            _affService= Scope.Resolve<AffairesService>();
            _repo = Scope.Resolve<AffaireFilesRepository>();
        }

        public IEnumerable<IAffaireFileLocal> AffaireFromCache(int id)
        {
            return _repo.AllByIdAffaire(id);
        }

        public async Task<IEnumerable<IAffaireFileLocal>> AffaireAsync(int id, CancellationToken ctk = default)
        {
            // Offline, the cached rows are returned as they are and no sync time is recorded.
            if (!ConnectivityService.IsConnected)
            {
                return _repo.AllByIdAffaire(id);
            }

            var fetched = await _webServiceAffaires.FilesAffaire(id, ctk);

            return await StoreAffaireFileLocals(id, fetched);
        }

        public async Task<List<IAffaireFileLocal>> StoreAffaireFileLocals(int affaireId, IEnumerable<IAffaireFile> fetched)
        {
            // A null fetch leaves the store and the last sync time untouched, and the caller gets
            // null rather than an empty list.
            if (fetched == null)
            {
                return null;
            }

            // Repo INSERT/DELETE
            var stored = await Task.Run(() =>
            {
                // Only presence by Id is reconciled: fetched items whose Id is not stored are
                // added, stored Ids missing from the fetch are deleted, and rows already stored
                // are kept as stored. Example: stored {1,2} and fetched {2,3} adds 3, deletes 1
                // and returns rows 2 and 3.
                var fetchedIds = new HashSet<int>();
                var ret = _repo.AllByIdAffaire(affaireId).ToList();
                var repoIds = new HashSet<int>(ret.Select(b => b.Id));

                foreach (var item in fetched.ToArray())
                {
                    fetchedIds.Add(item.Id);

                    if (!repoIds.Contains(item.Id))
                        ret.Add(_repo.Add(item));
                }

                var deletedIds = repoIds.Where(b => !fetchedIds.Contains(b)).ToArray();

                for (var idx = 0; idx < deletedIds.Length; idx++)
                {
                    var delId = deletedIds[idx];
                    ret.RemoveAll(b => b.Id == delId);
                    _repo.DeleteById(delId);
                }

                return ret;
            });

            // Update affaire last sync
            _affService.LastFilesSyncSet(affaireId, DateTime.UtcNow);

            return stored;
        }

        public IReadOnlyList<IAffaireFileLocal> AllDownloaded(int id)
        {
            // Filters the affaire's rows in memory with IsDownloaded, while the overload below
            // leaves the selection to the repository.
            return _repo.AllByIdAffaire(id).Where(b => b.IsDownloaded()).ToArray();
        }

        public IReadOnlyList<IAffaireFileLocal> AllDownloaded()
        {
            return _repo.AllDownloaded();
        }

        public void SizeSet(int id, long size)
        {
            _repo.SizeSet(id, size);
        }

        public long SizeGet(int id)
        {
            return _repo.SizeGet(id);
        }

        public string LocalPathGet(int id)
        {
            return _repo.LocalPathGet(id);
        }

        public IAffaireFileLocal LocalPathSet(int id, string path)
        {
            return _repo.LocalPathSet(id, path);
        }

        public long TotalForAffaire(int id)
        {
            return _repo.TotalForAffaire(id);
        }

        public async Task DeleteAll(int affaireId, IFileSystem fileSystem, CancellationToken ctk = default)
        {
            var downloaded = AllDownloaded(affaireId).ToArray();

            foreach (var af in downloaded)
            {
                // The path is kept first: af is the stored row that LocalPathSet clears.
                var localPath = af.LocalPath;
                LocalPathSet(af.Id, null);

                // Failures other than cancellation are logged and the loop goes on, so one
                // unreadable file does not stop the rest; its stored path is already cleared.
                try
                {
                    var file = await fileSystem.GetFileFromPathAsync(localPath, ctk);

                    if (file != null)
                    {
                        await file.DeleteAsync(ctk);
                    }
                }
                catch (TaskCanceledException)
                {
                    // Cancellation stops the loop, and files handled before it stay deleted and
                    // cleared.
                    throw;
                }
                catch (Exception exn)
                {
                    Logger?.Warning(exn);
                }
            }
        }
    }
}
