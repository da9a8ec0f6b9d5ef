/*
 * Fetches an affaire's workflow steps from the web service when online, saves them into the local
 * repository, and falls back to that repository offline. The variant with files also saves the
 * affaire's steps and files through the affaire services. A static request history, keyed by
 * affaire id, decides whether that variant rebuilds its answer from local stores instead of
 * calling the service, and it is updated only after a fresh fetch has been fully stored.
 */
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Helpers;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Services.Files;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using System.Linq;

namespace dralaVia.Mobile.Core.Services
{
    public class WorkflowService : DataServiceBase
    {
        private readonly IWebServiceWorkflow _webServiceWorkflow;
        private readonly IAffaireService _webAffaireService;
        private readonly AffaireFilesService _webAffaireFilesService;
        private readonly WorkflowRepository _repo;
        /// <summary>
        /// Static, so every instance shares one history; the first constructor creates it with the
        /// cache duration and connectivity service resolved then, and later instances reuse it.
        /// </summary>
        static WebApiCacheHistory<int> _workflowsRequestsHistory;

        public WorkflowService(ILifetimeScope scope) : base(scope)
        {
            if (_workflowsRequestsHistory == null)
                _workflowsRequestsHistory = new WebApiCacheHistory<int>(scope.Resolve<IConnectivityService>(), scope.Resolve<IInfoApp>().CacheDurationAffaireWorkflows);

            _webAffaireService = Scope.Resolve<IAffaireService>();
            _webAffaireFilesService = Scope.Resolve<AffaireFilesService>();
            _webServiceWorkflow = Scope.Resolve<IWebServiceWorkflow>();
            _repo = Scope.Resolve<WorkflowRepository>();
        }

        public DateTime? LastSync
        {
            get => Settings.Current.WorkflowLastSync;
            set => Settings.Current.WorkflowLastSync = value;
        }

        public async Task<IEnumerable<IEtapeWorkflow>> WorkflowsByIdAffaire(int idAffaire, CancellationToken ctk = default)
        {
            // Offline, every stored workflow is returned, with no filter on idAffaire.
            if (!ConnectivityService.IsConnected)
            {
                return _repo.All();
            }

            var ret = await _webServiceWorkflow.WorkflowByIdAffaire(idAffaire, ctk);
            await StoreWorkflows(ret);
            return ret;
        }

        async Task StoreWorkflows(IEnumerable<IEtapeWorkflow> ret)
        {
            // A null response stores nothing and is not an error.
            if (ret == null)
                return;

            // Runs on the thread pool; each item is written on its own, so a failing item is
            // logged and the loop goes on with the rest.
            await Task.Run(() =>
            {
                foreach (var item in ret)
                {
                    try
                    {
                        _repo.FullInsertUpdate(item);
                    }
                    catch (Exception exn)
                    {
                        Logger?.Warning(exn);
                    }
                }
            });
        }

        public async Task<AffaireWorkflowWithFiles> WorkflowsWithFilesByIdAffaire(int idAffaire, bool force, CancellationToken ctk = default)
        {
            // When the cache is used, the result can be null if no workflows are stored.
            if (_workflowsRequestsHistory.ShouldReturnCache(force, idAffaire))
                return WorkflowsWithFilesByIdAffaireFromCache(idAffaire);

            var ret = await _webServiceWorkflow.WorkflowWithFilesByIdAffaire(idAffaire, ctk);
            await StoreWorkflows(ret.Workflows);

            await _webAffaireService.StoreAffaireEtapes(idAffaire, ret.Etapes);

            await _webAffaireFilesService.StoreAffaireFileLocals(idAffaire, ret.Files);

            // Recorded only after all three stores succeed; if one throws, the history is left as
            // it was and the next call fetches again.
            _workflowsRequestsHistory.UpdateCacheInfo(idAffaire);

            return ret;
        }

        AffaireWorkflowWithFiles WorkflowsWithFilesByIdAffaireFromCache(int idAffaire)
        {
            // Cache rebuild chains filters: for workflow ids {3,5}, a stored step with
            // FkIdWorkflowEtape 3 is kept and one with 7 dropped; files are then kept only if
            // their EtapeId is a kept step's Id.
            var etapeWorkflows = _repo.All().Select(x => new EtapeWorkflow(x)).ToArray();
            if (!etapeWorkflows.Any())
                return null;

            var affaireEtapes = _webAffaireService.EtapesFromCache(idAffaire)
                ?.Where(b => etapeWorkflows.Select(w => w.Id).Contains(b.FkIdWorkflowEtape))
                .ToArray();
            // A null from the cache services becomes an empty array, so the result always has
            // non-null arrays.
            if (affaireEtapes == null)
                affaireEtapes = new IAffaireEtape[] { };

            var files = _webAffaireFilesService.AffaireFromCache(idAffaire)
                ?.Where(b => affaireEtapes.Select(e => e.Id).Contains(b.EtapeId))
                .Select(x => new AffaireFile(x))
                .ToArray();
            if (files == null)
                files = new AffaireFile[] { };

            return new AffaireWorkflowWithFiles
            {
                Workflows = etapeWorkflows,
                Etapes = affaireEtapes.Select(x => new AffaireEtape(x)).ToArray(),
                Files = files,
            };
        }
    }
}
