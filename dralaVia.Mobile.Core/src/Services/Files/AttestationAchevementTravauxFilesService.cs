/*
 * Keeps the stored attachment list of one attestation in step with the remote service and hands it
 * to callers. AatAsync picks the source. When the device is online and the last sync for that id
 * is older than DelayRefresh, it fetches the remote list, reconciles the local store through
 * UpdateLocal and records the new sync time. Otherwise it reads the local rows. The remaining
 * methods pass size and local path updates for a single file straight to the repository.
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
    public class AttestationAchevementTravauxFilesService : DataServiceBase, ISetFileInfo
    {
        private readonly AatService     _aatService;
        private readonly AttestationAchevementTravauxFilesRepository _repo;
        /// <summary>
        /// Minimum gap, in minutes, between two remote fetches for the same id; AatAsync compares
        /// it against TotalMinutes.
        /// </summary>
        private int DelayRefresh { get; set; } = 360;

        public AttestationAchevementTravauxFilesService(ILifetimeScope scope)
            : base(scope)
        {
            _aatService = Scope.Resolve<AatService>();
            _repo = Scope.Resolve<AttestationAchevementTravauxFilesRepository>();
        }

        public async Task<IEnumerable<IAttestationAchevementTravauxFileLocal>> AatAsync(int id, CancellationToken ctk = default)
        {
            IEnumerable<IAttestationAchevementTravauxFile> fetched = null;

            var last = _aatService.LastFilesSyncGet(id);
            // A missing connectivity service counts as offline, which sends the call to the local
            // store.
            var canFetch = ConnectivityService?.IsConnected ?? false;
            // With no recorded sync, tooSoon is false. Example: a last sync 200 minutes ago gives
            // 200 <= 360, so the local store is read, while 400 minutes ago allows a fetch.
            var tooSoon  = last.HasValue && (DateTime.UtcNow - last.Value).TotalMinutes <= DelayRefresh;

            if (canFetch && !tooSoon)
            {
                try
                {
                    fetched = await _aatService.Files(id, ctk);
                }
                catch (TaskCanceledException)
                {
                    // Cancellation is passed on to the caller instead of being logged and turned
                    // into a null result like other failures.
                    throw;
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                }
            }
            else
            {
                IEnumerable<IAttestationAchevementTravauxFileLocal> local;
                try
                {
                    local = _repo.AllByIdAat(id);
                }
                catch (Exception ex)
                {
                    Logger?.Warning(ex);
                    throw;
                }

                if (local != null)
                    return local;
            }

            if (fetched is null)
                return null;

            // The sync time is stamped only after reconciliation finishes, so if UpdateLocal
            // throws, the next call is still free to fetch again.
            var resultList = await Task.Run(() => UpdateLocal(id, fetched));

            _aatService.LastFilesSyncSet(id, DateTime.UtcNow);

            return resultList;
        }

        /// <summary>
        /// Adds fetched items whose Id is not yet stored and deletes stored rows that are absent
        /// from the fetch; rows present on both sides are returned untouched. Example: stored {1,2}
        /// and fetched {2,3} adds 3, deletes 1 and returns {2,3}.
        /// </summary>
        private List<IAttestationAchevementTravauxFileLocal> UpdateLocal(int id, IEnumerable<IAttestationAchevementTravauxFile> fetched)
        {
            var fetchedIds = new HashSet<int>();

            var localList = _repo.AllByIdAat(id).ToList();
            var localIds  = new HashSet<int>(localList.Select(b => b.Id));

            foreach (var item in fetched.ToArray())
            {
                fetchedIds.Add(item.Id);
                if (!localIds.Contains(item.Id))
                {
                    localList.Add(_repo.Add(item));
                }
            }

            foreach (var delId in localIds.Where(b => !fetchedIds.Contains(b)).ToArray())
            {
                localList.RemoveAll(b => b.Id == delId);
                _repo.DeleteById(delId);
            }

            return localList;
        }
        public void SizeSet(int id, string idStr, long size)
        {
            _repo.SizeSet(id, size);
        }

        public string LocalPathGet(int id)
        {
            return _repo.LocalPathGet(id);
        }

        public IAttestationAchevementTravauxFileLocal LocalPathSet(int id, string path)
        {
            return _repo.LocalPathSet(id, path);
        }

        public void SetLocalPath(int id, string idStr, string path)
        {
            LocalPathSet(id, path);
        }
    }
}
