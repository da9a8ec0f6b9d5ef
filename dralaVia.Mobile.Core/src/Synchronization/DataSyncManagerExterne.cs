/*
 * Puts counting-sheet and marking synchronization in front of the base synchronization.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using belvaRix.Contracts;
using belvaRix.Contracts.Enum.FicheComptage;
using dralaVia.Mobile.Core.Logging;

using Microsoft.AppCenter.Crashes;

namespace dralaVia.Mobile.Core.Synchronization
{
    public class DataSyncManagerExterne : DataSyncManagerBase
    {
        private async Task SynchronizeFichesComptage(CancellationToken ctk = default)
        {
            if (!ConnectivityService.IsConnected)
            {
                return;
            }
            // Failures are logged and reported to App Center, so they never stop the rest of the
            // synchronization.
            try
            {
                await FicheComptageService.SynchronizeFcStoreAndReferentials(false, default, TypeUtilisationEnum.None, ctk);
            }
            catch (Exception exception)
            {
                Logger?.Warning(exception);
                Crashes.TrackError(exception);
            }
        }

        public override async Task DefaultSynchronization(CancellationToken ctk = default)
        {
            // The order is counting sheets, then pushing markings, then the base refresh; an
            // exception from PushAll skips the base step.
            await SynchronizeFichesComptage(ctk);
            await MarquagePiquetageService.PushAll(ctk);
            await base.DefaultSynchronization(ctk);
        }
    }
}
