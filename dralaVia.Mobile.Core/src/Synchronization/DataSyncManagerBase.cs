/*
 * Refreshes locally stored projects from the server and then pushes pending connection
 * attachments. Affaire_RefreshNeeded walks every local project id and reloads its data, stages and
 * files through UpdateAffaire. A forbidden or not-found answer removes that project's records and
 * files locally. DefaultSynchronization runs the refresh, then the push, then stamps the last sync
 * time. The service properties must be set before either method is called.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using belvaRix.Contracts;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.WebServices.Exceptions;

namespace dralaVia.Mobile.Core.Synchronization
{
    public class DataSyncManagerBase : IDataSyncManagerBase
    {
        protected const int ErrorUnhandledException = -1;
        protected const int ErrorNoInternetConnectivity = -2;
        protected const int ErrorCancelled = -3;

        protected bool IsInterne = false;

        public AffairesService AffairesService { get; set; }

        public AffaireFilesService AffaireFilesService { get; set; }

        public MarquagePiquetageService MarquagePiquetageService { get; set; }

        public IFileSystem FileSystem { get; set; }

        public PointArretService PointArretService { get; set; }

        public FicheComptageService FicheComptageService { get; set; }

        public PieceJointeService PieceJointeService { get; set; }

        public BranchementPjFilesService BranchementPjFilesService { get; set; }

        public IConnectivityService ConnectivityService { get; set; }

        public PendingDownloadService PendingDownloadService { get; set; }

        public CategoryLoggerWrapper Logger { get; set; }

        public async Task Affaire_RefreshNeeded(CancellationToken ctk = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                return;
            }

            IReadOnlyList<int> allLocalAffaireIds = AffairesService.AllIds();

            foreach (int affaireId in allLocalAffaireIds)
            {
                // Connectivity is checked again for each project, so a lost connection stops the
                // loop instead of failing every remaining call.
                if (!ConnectivityService.IsConnected)
                {
                    break;
                }

                bool delete = false;
                try
                {
                    await UpdateAffaire(ctk, affaireId);
                }
                catch (ApiForbiddenException)
                {
                    delete = true;
                }
                catch (ApiNotFoundException)
                {
                    delete = true;
                }
                catch (TaskCanceledException)
                {
                    // Cancellation ends the whole refresh; any other exception is only logged, and
                    // that project is kept as it is.
                    break;
                }
                catch (Exception e)
                {
                    Logger?.Warning(e);
                }

                if (!delete)
                {
                    continue;
                }

                // This call is outside the try, so a failure while deleting ends the refresh for
                // the remaining projects.
                await DeleteLocalAffaire(ctk, affaireId);
            }
        }

        private async Task UpdateAffaire(CancellationToken ctk, int affaireId)
        {
            // The calls run in order and stop at the first failure, so a forbidden or not-found on
            // the project itself skips loading its stages and files.
            await AffairesService.OneAsync(affaireId, ctk);
            await AffairesService.EtapesAsync(affaireId, ctk);
            await AffaireFilesService.AffaireAsync(affaireId, ctk);
        }

        private async Task DeleteLocalAffaire(CancellationToken ctk, int affaireId)
        {
            AffairesService.DeleteById(affaireId);
            AffairesService.DeleteEtapesById(affaireId);
            await PieceJointeService.DeleteAll(affaireId, FileSystem, ctk);
            await AffaireFilesService.DeleteAll(affaireId, FileSystem, ctk);
        }

        public virtual async Task DefaultSynchronization(CancellationToken ctk = default)
        {
            await Affaire_RefreshNeeded(ctk);
            await AffairesService.PushPendingBranchementPj(ctk);
            // The time is stamped in UTC even when the refresh returned early for lack of
            // connectivity, but not if the push throws.
            Settings.Current.LastSyncDate = DateTime.UtcNow;
        }
    }
}
