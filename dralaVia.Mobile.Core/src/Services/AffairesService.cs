using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.WebServices.Exceptions;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

namespace dralaVia.Mobile.Core.Services
{
    /// <summary>
    /// Affaires read from the server when connected and kept in the local store, which answers
    /// when offline; also the per-affaire sync dates and the pending branchement attachments.
    /// </summary>
    public class AffairesService : DataServiceBase, IAffaireService
    {
        private readonly IWebServiceAffaires _webServiceAffaires;
        private readonly IWebServiceBranchement _webServiceBranchement;
        private readonly AffairesRepository _store;
        private readonly AffaireEtapesRepository _etapesStore;
        private readonly BranchementPjRepository _branchementPjRepository;

        public AffairesService(ILifetimeScope scope) : base(scope)
        {
            _webServiceAffaires = Scope.Resolve<IWebServiceAffaires>();
            _webServiceBranchement = Scope.Resolve<IWebServiceBranchement>();
            _store = Scope.Resolve<AffairesRepository>();
            _etapesStore = Scope.Resolve<AffaireEtapesRepository>();
            _branchementPjRepository = Scope.Resolve<BranchementPjRepository>();
        }

        public IReadOnlyList<IAffaire> KnownFullAffaires => _store.All();

        public IReadOnlyList<int> AllIds() => _store.AllIds();

        /// <summary>
        /// Online, the server's copy replaces the stored one (server errors such as 403 or 404
        /// reach the caller); offline, the stored copy, null when there is none.
        /// </summary>
        public async Task<IAffaire> OneAsync(int id, CancellationToken ct = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                return OneFromCache(id);
            }

            var fetched = await _webServiceAffaires.AffairesOne(id, ct);
            return Store(fetched);
        }

        public IAffaire OneFromCache(int id) => _store.OneById(id);

        public async Task<IAffaire> OneAsync(string affaireNumber, CancellationToken ct = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                return OneFromCache(affaireNumber);
            }

            // An affaire opened by its number (app link) that the user may not see (or not signed
            // in), or that does not exist, is no affaire: the page then shows that it is unavailable.
            try
            {
                var fetched = await _webServiceAffaires.AffairesOne(affaireNumber, ct);
                return Store(fetched);
            }
            catch (Exception e) when (e is ApiForbiddenException || e is ApiNotFoundException || e is ApiUnauthorizedException)
            {
                return null;
            }
        }

        public IAffaire OneFromCache(string affaireNumber) => _store.OneByNumber(affaireNumber);

        public async Task<IEnumerable<IAffaire>> MultipleAsync(IEnumerable<int> ids, CancellationToken ctk = default)
        {
            var idArray = ids?.ToArray() ?? new int[0];
            if (!ConnectivityService.IsConnected)
            {
                return _store.ManyById(idArray) ?? new IAffaire[0];
            }

            var fetched = await _webServiceAffaires.AffairesMany(idArray, ctk);
            return fetched?.Select(Store).ToArray();
        }

        private IAffaire Store(IAffaire aff)
        {
            return aff == null ? null : _store.FullInsertOrUpdate(aff);
        }

        /// <summary>
        /// Stores the affaire and records that the user opened it now.
        /// </summary>
        public IAffaire Touch(IAffaire aff)
        {
            if (aff == null)
            {
                throw new ArgumentNullException(nameof(aff));
            }

            _store.FullInsertOrUpdate(aff);
            _store.TouchLastAccess(aff.Id);
            return aff;
        }

        public DateTime? TouchedGet(int id) => _store.LastAccessById(id);

        public async Task UpdatePosition(int id, ApiLatLng position, CancellationToken ctk = default)
        {
            await _webServiceAffaires.AffaireUpdatePosition(id, position, ctk);
            _store.UpdatePosition(id, position.Latitude, position.Longitude);
        }

        #region Etapes

        public async Task<IEnumerable<IAffaireEtape>> EtapesAsync(int id, CancellationToken ctk = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                return EtapesFromCache(id);
            }

            var fetched = await _webServiceAffaires.AffaireEtapes(id, ctk);
            return await StoreAffaireEtapes(id, fetched);
        }

        public IEnumerable<IAffaireEtape> EtapesFromCache(int id) => _etapesStore.AllByIdAffaire(id);

        /// <summary>
        /// Replaces the stored steps of the affaire by the given ones. Null stores nothing and
        /// returns null.
        /// </summary>
        public async Task<IEnumerable<IAffaireEtape>> StoreAffaireEtapes(int id, IEnumerable<IAffaireEtape> ret)
        {
            if (ret == null)
            {
                return null;
            }

            var stored = await Task.Run(() =>
            {
                _etapesStore.DeleteByIdAffaire(id);
                foreach (var etape in ret.ToArray())
                {
                    _etapesStore.FullInsertUpdate(etape, id);
                }
                return _etapesStore.AllByIdAffaire(id);
            });

            LastAffaireEtapeSyncSet(id, DateTime.UtcNow);
            return stored;
        }

        public void DeleteEtapesById(int id) => _etapesStore.DeleteByIdAffaire(id);

        #endregion

        #region Sync dates

        public DateTime? LastPointArretSyncGet(int id) => _store.LastPointArretSyncGet(id);
        public void LastPointArretSyncSet(int id, DateTime? dt) => _store.LastPointArretSyncSet(id, dt);
        public DateTime? LastPointArretResolutionSyncGet(int id) => _store.LastPointArretResolutionSyncGet(id);
        public void LastPointArretResolutionSyncSet(int id, DateTime? dt) => _store.LastPointArretResolutionSyncSet(id, dt);
        public DateTime? LastContactsSyncGet(int id) => _store.LastContactsSyncGet(id);
        public void LastContactsSyncSet(int id, DateTime? dateTime) => _store.LastContactsSyncSet(id, dateTime);
        public DateTime? LastContactsResolutionSyncGet(int id) => _store.LastContactsResolutionSyncGet(id);
        public void LastContactsResolutionSyncSet(int id, DateTime? dateTime) => _store.LastContactsResolutionSyncSet(id, dateTime);
        public DateTime? LastControleChantierSyncGet(int id) => _store.LastControleChantierSyncGet(id);
        public void LastControleChantierSyncSet(int id, DateTime? dt) => _store.LastControleChantierSyncSet(id, dt);
        public DateTime? LastControleChantierResolutionSyncGet(int id) => _store.LastControleChantierResolutionSyncGet(id);
        public void LastControleChantierResolutionSyncSet(int id, DateTime? dt) => _store.LastControleChantierResolutionSyncSet(id, dt);
        public DateTime? LastAffaireEtapeSyncGet(int id) => _store.LastAffaireEtapeSyncGet(id);
        public void LastAffaireEtapeSyncSet(int id, DateTime? dt) => _store.LastAffaireEtapeSyncSet(id, dt);
        public DateTime? LastMarquagePiquetageSyncGet(int id) => _store.LastMarquagePiquetageSyncGet(id);
        public void LastMarquagePiquetageSyncSet(int id, DateTime? dt) => _store.LastMarquagePiquetageSyncSet(id, dt);
        public DateTime? LastFilesSyncGet(int id) => _store.LastFilesSyncGet(id);
        public void LastFilesSyncSet(int id, DateTime? dt) => _store.LastFilesSyncSet(id, dt);
        public void LastSyncSet(int affaireId, DateTime dt) => _store.LastSyncSet(affaireId, dt);
        public void LastCoordFilesSyncSet(int affaireId, DateTime dt) => _store.LastCoordFilesSyncSet(affaireId, dt);

        #endregion

        public void AutoSyncEnabledSet(int id, bool enable) => _store.AutoSyncEnabledSet(id, enable);

        /// <summary>
        /// An affaire not stored counts as not synchronised.
        /// </summary>
        public bool AutoSyncEnabledGet(int id) => _store.AutoSyncEnabledGet(id) ?? false;

        public IEnumerable<IAffaire> AllWithFileSyncActive() => _store.AllWithFileSyncActive();

        /// <summary>
        /// Removes the stored affaire and its intervenants; its steps and files are removed by
        /// their own services.
        /// </summary>
        public void DeleteById(int id) => _store.DeleteById(id);

        /// <summary>
        /// Online, the server's list; offline, the stored affaires the user opened, last opened
        /// first.
        /// </summary>
        public async Task<IEnumerable<IAffairePartial>> LastSeenAffaires(int? max, CancellationToken ct)
        {
            if (ConnectivityService.IsConnected)
            {
                return await _webServiceAffaires.LastSeenAffaires(max, ct);
            }

            var seen = _store.All()
                .Select(a => new { Affaire = a, Seen = _store.LastAccessById(a.Id) })
                .Where(b => b.Seen.HasValue)
                .OrderByDescending(b => b.Seen.Value)
                .Select(b => (IAffairePartial)b.Affaire);
            return (max.HasValue ? seen.Take(max.Value) : seen).ToArray();
        }

        public Task<IPieceJointe> UploadPhoto(int id, IUploadPieceJointe pj, CancellationToken ctk)
        {
            return _webServiceAffaires.DeposePhotoMultipart(id, pj, ctk);
        }

        /// <summary>
        /// Sends the file; on success the stored document takes the id the server gave it and is
        /// no longer pending. Any failure is logged and gives false.
        /// </summary>
        public async Task<bool> UploadPieceJointeBranchement(OgedPieceJointePpOsrApi pjApi, IUploadPieceJointe pj, CancellationToken ctk)
        {
            try
            {
                var id = await _webServiceBranchement.DeposePieceJointeBranchementMultipart(pjApi, pj, ctk);
                pjApi.Id = id;
                _branchementPjRepository.FullOgedDocuments(new[] { pjApi }, pjApi.AffaireId, false);
                return true;
            }
            catch (Exception e)
            {
                Logger?.Warning(e);
                return false;
            }
        }

        /// <summary>
        /// Sends every stored branchement attachment still waiting to be sent, while connected.
        /// </summary>
        public async Task PushPendingBranchementPj(CancellationToken ctk)
        {
            foreach (var pjApi in _branchementPjRepository.GetBranchementPjApi(null, true, null))
            {
                if (ctk.IsCancellationRequested || !ConnectivityService.IsConnected)
                {
                    return;
                }

                await UploadPieceJointeBranchement(pjApi, new UploadPieceJointe(pjApi.Name, pjApi.LocalPath, pjApi.LocalUri), ctk);
            }
        }
    }
}
