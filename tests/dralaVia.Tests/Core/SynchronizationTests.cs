using System.IO;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Core.WebServices;
using Xunit;
using static dralaVia.Tests.Core.LocalStoreTests;

namespace dralaVia.Tests.Core
{
    [Collection("Core")]
    public class SynchronizationTests
    {
        /// <summary>
        /// Against the server replacement, signed in as a user of plaque 12: offline nothing moves;
        /// online the affaire he sees is refreshed with its steps and files, the one of another
        /// plaque (403) and the one the server no longer has (404) are deleted from the device.
        /// </summary>
        [Fact]
        public async Task Sync_refreshes_visible_affaires_and_deletes_those_the_server_refuses()
        {
            using var server = new StubServer();
            using var host = new CoreHost();
            ApiRequestBuilder.OverrideUrl(server.Url);
            var store = host.Get<AffairesRepository>();
            store.FullInsertOrUpdate(Affaire(101, "Ancien libellé"));
            store.FullInsertOrUpdate(Affaire(103, "Autre plaque"));
            store.FullInsertOrUpdate(Affaire(999, "Disparue"));
            var sync = host.Get<IDataSyncManagerBase>();

            await sync.DefaultSynchronization();
            Assert.Equal(new[] { 101, 103, 999 }, host.Get<AffairesRepository>().AllIds().OrderBy(i => i));

            host.Device.IsConnected = true;
            await host.Get<IWebServiceAuthentification>().AuthLoginNew("mmartin", "mmartin");
            await sync.DefaultSynchronization();

            store = host.Get<AffairesRepository>();
            Assert.Equal(new[] { 101 }, store.AllIds());
            Assert.Equal("Extension réseau BT rue des Lilas", store.OneById(101).Libelle);
            Assert.Equal(5, host.Get<IAffaireService>().EtapesFromCache(101).Count());
            Assert.Equal(3, host.Get<AffaireFilesRepository>().AllByIdAffaire(101).Count);
        }

        /// <summary>
        /// Only files that are neither on the device, nor waiting for a download, nor of a type that
        /// is not synchronised are scheduled, under the affaire's folder; deleting the documents
        /// removes the downloaded ones from the disk.
        /// </summary>
        [Fact]
        public async Task File_sync_schedules_only_missing_files_and_deletes_downloaded_ones()
        {
            using var host = new CoreHost();
            host.Get<AffairesRepository>().FullInsertOrUpdate(Affaire(101, "Affaire"));
            host.Get<IAffaireService>().AutoSyncEnabledSet(101, true);
            var files = host.Get<AffaireFilesRepository>();
            files.Add(new AffaireFile { Id = 1, AffaireId = 101, EtapeId = 3, Name = "plan.pdf" });
            files.Add(new AffaireFile { Id = 2, AffaireId = 101, EtapeId = 3, Name = "notes.xyz" });
            files.Add(new AffaireFile { Id = 3, AffaireId = 101, EtapeId = 3, Name = "photo.jpg" });
            files.Add(new AffaireFile { Id = 4, AffaireId = 101, EtapeId = 3, Name = "devis.pdf" });
            var downloaded = Path.Combine(host.Dir, "photo.jpg");
            File.WriteAllText(downloaded, "x");
            files.LocalPathSet(3, downloaded);
            host.Get<PendingDownloadService>().AddAffaireFileDownload(77, 101, 4, "devis.pdf");
            var manager = host.Get<FileSyncManager>();

            await manager.ScheduleAllMissingAffaireDocumentDownloads();
            await manager.DeleteAllAffaireDocuments(101);

            Assert.Equal(new[] { (1, Path.Combine(host.Dir, "belvaRix", "DA-2024-0101", "3", "1-plan.pdf")) }, host.Device.Scheduled);
            Assert.False(File.Exists(downloaded));
            Assert.Null(host.Get<AffaireFilesRepository>().LocalPathGet(3));
        }
    }
}
