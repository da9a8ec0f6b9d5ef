using System;
using System.IO;
using System.Text.RegularExpressions;
using Autofac;
using belvaRix.Contracts.Api;
using dralaVia.Mobile.Core.Configuration;
using dralaVia.Mobile.Core.Services.Files;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>
    /// Sign-in, the home page and what it opens, run from the app's start as a user does them on the phone's screen
    /// (stubs/AndroidHost), against the server replacement.
    /// </summary>
    [Collection("Host")]
    public class HomeOnPhoneTests
    {
        static ILifetimeScope AppScope => ((dralaVia.Mobile.App)Xamarin.Forms.Application.Current).ApplicationScope;

        [Fact]
        public void SignIn_SyncsTheUsersAffaires_AndShowsTheHomeTabs()
        {
            using var phone = new AppOnPhone();
            phone.SignIn("jdupont", "jdupont");
            phone.Shows("Bienvenue sur e-Plans mobile");
            Assert.NotNull(Settings.Current.LastSyncDate);
            phone.Do("tap Me le Rappeler");
            phone.Shows("Accueil *");
            Assert.Contains("tabs: [1] Accueil * | [2] Carte | [3] Recherche | [4] À traiter", phone.Screen.Render());
            Assert.Empty(phone.Screen.Errors);
            phone.Do("back");
            Assert.True(phone.Screen.Closed);
        }

        [Fact]
        public void SignIn_WithAWrongPassword_IsRefusedByTheSignInPage()
        {
            using var phone = new AppOnPhone();
            phone.SignIn("jdupont", "nope");
            phone.Shows("Identifiant ou mot de passe incorrect.");
            phone.Do("back");
            phone.Shows("Salarié(e) Solrenor");
            Assert.False(AppScope.Resolve<IApiUserProvider>().IsLoggedIn);
        }

        [Fact]
        public void SignIn_OfAUserWithoutTheAppsRight_StaysOnTheLoginPage()
        {
            using var phone = new AppOnPhone();
            phone.SignIn("nodroit", "nodroit");
            phone.Shows("Votre compte n'est pas raccordé à e-Plans");
            Assert.DoesNotContain("browser", phone.Screen.Render());
            Assert.False(AppScope.Resolve<IApiUserProvider>().IsLoggedIn);
        }

        [Fact]
        public void Dashboard_ListsRecentAffaires_AndACardOpensTheAffaire()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Shows("DA-2024-0101");
            phone.Do("tap BRANCHEMENT");
            phone.Shows("BR-2024-0202");
            phone.Do("tap Date prévisionnelle");
            phone.Shows("Filtre Date et Contrat");
            phone.Do($"type {phone.Number("(Numéro de contrat)")} C-7781", "tap Rechercher");
            Assert.True(phone.Screen.Pump(() => !phone.Screen.Render().Contains("BR-2024-0202"), TimeSpan.FromSeconds(30)));
            phone.Shows("BR-2024-0201");
            phone.Do("tap BR-2024-0201");
            phone.Shows("== Raccordement individuel 12 kVA ==");
            phone.Shows("Points d'arrêt");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Announcement_NePlusAfficher_IsSentBackToTheServer()
        {
            using var phone = new AppOnPhone();
            phone.SignIn("jdupont", "jdupont");
            phone.Shows("Le serveur local de démonstration est en service.");
            phone.Do("tap Ne plus afficher");
            phone.Shows("Accueil *");

            Assert.Empty(phone.Get("/0/Info/Me"));
        }

        [Fact]
        public void Logout_ReturnsToTheLoginPage_AndForgetsTheUser()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap Configurer", "tap Déconnecter");
            phone.Shows("Salarié(e) Solrenor");
            Assert.False(AppScope.Resolve<IApiUserProvider>().IsLoggedIn);
            Assert.Empty(Settings.Current.IdentityToken);
        }

        [Fact]
        public void AppLink_OpensThatAffaire()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("link belvarix://open?numeroAffaire=BR-2024-0202");
            phone.Shows("== Raccordement producteur 36 kVA ==");
            phone.Shows("Etude Technique");
            Assert.Empty(phone.Screen.Errors);

            // An affaire of another plaque answers 403: the page says so instead of failing.
            phone.Do("link belvarix://open?numeroAffaire=DA-2024-0103");
            phone.Shows("Vous n'avez pas accès à cette affaire.");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Announcements_RemindMe_ShowsTheNext_ABlockingUpdateOffersOnlyTheStore()
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/Server/data.json")).Replace("\"DoneBy\": [] }",
                "\"DoneBy\": [] }, { \"Id\": 2, \"Title\": \"Mise à jour obligatoire\", \"HtmlText\": \"<p>Installez la nouvelle version.</p>\", \"UpdateBlockUser\": true, \"DoneBy\": [] }"));
            // The server replacement reads its data file from Server__DataFile when it starts.
            Environment.SetEnvironmentVariable("Server__DataFile", file);
            using var phone = new AppOnPhone();
            Environment.SetEnvironmentVariable("Server__DataFile", null);
            File.Delete(file);
            phone.SignIn("jdupont", "jdupont");
            phone.Shows("Me le Rappeler");
            phone.Do("tap Me le Rappeler");
            phone.Shows("Installez la nouvelle version.");
            phone.Do("back", "tap Aller sur le store pour faire la mise à jour");
            phone.Shows("other app started: android.intent.action.VIEW market://details?id=com.solrenor.belvarix.droid");
            Assert.DoesNotContain("Me le Rappeler", phone.Screen.Render());
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void AppLink_OpenedSignedOut_IsNoAffaire_AndTheLoginPageStillSignsIn()
        {
            using var phone = new AppOnPhone();
            phone.Do("link belvarix://open?numeroAffaire=BR-2024-0202");
            phone.Shows("Vous n'avez pas accès à cette affaire.");
            phone.Do("back");
            phone.ToHome();
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Commande_HistoryShowsItsVersionOnce_AndABlankReleveOpens()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Commande");
            phone.Shows("Relevés vierges (1)");
            phone.Do("tap Historique de la commande");
            phone.Shows("Date signature : 05/11/2026");
            Assert.Single(Regex.Matches(phone.Screen.Render(), "Signataire Solrenor : Jean Dupont"));
            phone.Shows("· Signée");
            phone.Do("back", "tap Relevés vierges");
            phone.Do("tap releve-vierge-cmd1.txt");
            phone.Shows("other app started: android.intent.action.VIEW content://");
            Assert.Contains("/DA-2024-0101/Commandes/CMD-101-01/releve-vierge-cmd1.txt", phone.Screen.Render());
            Assert.EndsWith("releve-vierge-cmd1.txt", AppScope.Resolve<CommandeFilesService>().LocalPathGet(7004));
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Storage_SortedByNumeroDescending_AndFilterReset_ShowTheAffaires()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            foreach (var numero in new[] { "DA-2024-0101", "DA-2024-0102" })
            {
                phone.Do("tap " + numero);
                phone.Shows("Contrôle chantier");
                phone.Do("back");
                phone.Shows("Accueil *");
            }
            phone.Do("tap Configurer", "tap Espace Utilisé");
            phone.Shows("DA-2024-0102 · Roubaix");
            phone.Do("tap Trier", "tap Numéro d'affaire", "tap Décroissant", "tap Valider");
            Assert.Matches("DA-2024-0102 ·(.|\n)*DA-2024-0101 ·", phone.Screen.Render());
            phone.Do("tap Filtrer", "tap Mes affaires", "tap Autres affaires", "tap Valider");
            phone.Shows("Aucune affaire n'est enregistrée sur l'appareil");
            phone.Do("tap Filtrer", "tap Réinitialiser");
            phone.Shows("DA-2024-0101 · Lille");
            Assert.Empty(phone.Screen.Errors);
        }
    }
}
