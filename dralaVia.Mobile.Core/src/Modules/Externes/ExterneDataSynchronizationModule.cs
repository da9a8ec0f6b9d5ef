/*
 * Registers the two synchronization managers for external data, setting each one's service
 * properties from the container at resolve time. The concrete service classes come from the
 * external data services module. The connectivity, file system, storage path and download
 * dependencies come from other registrations, so all of them must be in the same container before
 * either manager is resolved. Neither registration sets a lifetime, so each resolve builds a new
 * manager with freshly resolved services.
 */
using Autofac;
using Autofac.Core;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.DependencyInjection;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.Storage;
using dralaVia.Mobile.Core.Network;

namespace dralaVia.Mobile.Core.Modules.Externes
{
    public class ExterneDataSynchronizationModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Logger stays null when no CategoryLoggerWrapper is registered. The named "type"
            // parameter, here the base class name, is handed to the wrapper when it is activated.
            builder.Register(b => new DataSyncManagerExterne()
            {
                AffairesService = b.Resolve<AffairesService>(),
                AffaireFilesService = b.Resolve<AffaireFilesService>(),
                PointArretService = b.Resolve<PointArretService>(),
                PieceJointeService = b.Resolve<PieceJointeService>(),
                BranchementPjFilesService = b.Resolve<BranchementPjFilesService>(),
                FicheComptageService = b.Resolve<FicheComptageService>(),
                ConnectivityService = b.Resolve<IConnectivityService>(),
                MarquagePiquetageService = b.Resolve<MarquagePiquetageService>(),
                FileSystem = b.Resolve<IFileSystem>(),
                PendingDownloadService = b.Resolve<PendingDownloadService>(),
                Logger = b.ResolveOptional<CategoryLoggerWrapper>(new NamedParameter("type", "DataSyncManagerBase"))
            }).AsSelf().AsImplementedInterfaces();

            // Only the file system arrives through the constructor. The object initializer assigns
            // the other properties after the constructor has run, so they are still null inside
            // it.
            builder.Register(b => new FileSyncManager(b.Resolve<IFileSystem>())
            {
                AffairesService = b.Resolve<AffairesService>(),
                AffaireFilesService = b.Resolve<AffaireFilesService>(),
                PendingDownloadService = b.Resolve<PendingDownloadService>(),
                PieceJointeService = b.Resolve<PieceJointeService>(),
                AvenantFileService = b.Resolve<AvenantFileService>(),
                CommandeFilesService = b.Resolve<CommandeFilesService>(),
                MarquagePiquetageFilesService = b.Resolve<MarquagePiquetageFilesService>(),
                BranchementPjFilesService = b.Resolve<BranchementPjFilesService>(),
                AffaireFileStoragePathGenerator = b.Resolve<AffaireFileStoragePathGenerator>(),
                DownloadService = b.Resolve<IBackgroundDownloadService>(),
                Logger = b.ResolveOptional<CategoryLoggerWrapper>(new NamedParameter("type", "FileSyncManager"))
            }).AsSelf().AsImplementedInterfaces();
        }
    }
}
