using System;
using System.IO;
using Autofac;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Files;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>
    /// An affaire's documents brought onto the phone, from its page, from
    /// the storage page and by the periodic sync, on the phone's screen (stubs/AndroidHost) against the
    /// server replacement.
    /// </summary>
    [Collection("Host")]
    public class AffaireFilesOnPhoneTests
    {
        static ILifetimeScope AppScope => ((dralaVia.Mobile.App)Xamarin.Forms.Application.Current).ApplicationScope;

        [Fact]
        public void AffaireOffline_Telecharger_SaysWhenAllItsDocumentsAreThere()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Télécharger");
            phone.Shows("Les documents de l'affaire sont téléchargés.");
            Assert.Equal(3, AppScope.Resolve<AffaireFilesService>().AllDownloaded(101).Count);
            // Opened again, the affaire finds its documents on the phone and fetches none.
            phone.Do("back", "tap DA-2024-0101", "tap Télécharger");
            phone.Shows("Tous les documents de l'affaire sont déjà téléchargés.");
            Assert.Empty(AppScope.Resolve<PendingDownloadService>().All());
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Storage_TwoAffairesDownloaded_EveryFileIsRecordedWithItsSize_AndDeletedFromThePhone()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101");
            phone.Shows("Liste des intervenants (4)");
            phone.Do("back", "link belvarix://open?numeroAffaire=BR-2024-0201");
            phone.Shows("Raccordement individuel 12 kVA ==");
            phone.Do("back", "tap Configurer", "tap Espace utilisé", "tap DA-2024-0101", "tap BR-2024-0201", "tap Télécharger");
            var files = AppScope.Resolve<AffaireFilesService>();
            Assert.True(phone.Screen.Pump(() => files.AllDownloaded().Count == 4, TimeSpan.FromSeconds(30)));
            Assert.Empty(AppScope.Resolve<PendingDownloadService>().All());
            Assert.Equal(165, AppScope.Resolve<AffaireFilesService>().TotalForAffaire(101));
            // On the same page, DA-2024-0101's documents, downloaded since it listed them, are deleted.
            phone.Do("tap BR-2024-0201", "tap Supprimer", "alert yes");
            var folder = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, "Download", "belvaRix", "DA-2024-0101");
            Assert.True(phone.Screen.Pump(() => Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Length == 0, TimeSpan.FromSeconds(10)));
            Assert.Empty(AppScope.Resolve<AffaireFilesService>().AllDownloaded(101));
            phone.Do("back", "tap Configurer", "tap Espace utilisé");
            phone.Shows("Extension réseau BT rue des Lilas · Aucune données");
            phone.Shows("Raccordement individuel 12 kVA · Documents · 38 o");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void PeriodicSync_FrequencyChosen_AppliesAtOnceAndDownloadsTheDocuments()
        {
            // Periods pass 100 times faster: 15 minutes in 9 s, the 3 hours set at sign-in in 108 s.
            Environment.SetEnvironmentVariable("DRALAVIA_TASK_PERIOD_SCALE", "0.01");
            try
            {
                using var phone = new AppOnPhone();
                phone.ToHome();
                phone.Do("tap DA-2024-0101");
                phone.Shows("Liste des intervenants (4)");
                phone.Do("back", "tap Configurer", "tap Espace utilisé", "network off", "tap DA-2024-0101", "tap Télécharger");
                phone.Shows("Le téléchargement démarrera dès que vous serez connecté.");
                phone.Do("network on", "back", "tap Configurer", "tap Préférences", "tap Fréquence de synchronisation", "tap 15 minutes");
                phone.Shows("Fréquence de synchronisation · 15 minutes");
                var files = AppScope.Resolve<AffaireFilesService>();
                Assert.True(phone.Screen.Pump(() => files.AllDownloaded().Count == 3, TimeSpan.FromSeconds(40)));
                phone.Do("back", "tap Configurer", "tap Espace utilisé");
                phone.Shows("Extension réseau BT rue des Lilas · Documents · 165 o");
                Assert.Empty(phone.Screen.Errors);
            }
            finally
            {
                Environment.SetEnvironmentVariable("DRALAVIA_TASK_PERIOD_SCALE", null);
            }
        }
    }
}
