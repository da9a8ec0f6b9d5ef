using System;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>
    /// The affaire's pages, documents and exchanges, run from the app's start as a user does them on the phone's
    /// screen (stubs/AndroidHost), against the server replacement.
    /// </summary>
    [Collection("Host")]
    public class ExchangesOnPhoneTests
    {
        [Fact]
        public void Search_ByNumberOverAllAffaires_ListsThatAffaire_WhichOpens()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap Recherche");
            phone.Shows("RECHERCHER");
            phone.Do("tap Toutes les affaires", $"type {phone.Number("(Par numéro d'affaire)")} 0202", "tap RECHERCHER");
            phone.Shows("BR-2024-0202");
            Assert.DoesNotContain("DA-2024-0101", phone.Screen.Render());
            phone.Do("tap BR-2024-0202");
            phone.Shows("== Raccordement producteur 36 kVA ==");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void AffaireDetails_ShowTheSummaryAndSteps_AndRefresh()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101");
            phone.Shows("Liste des intervenants (4)");
            phone.Shows("Contrôle chantier · 1");
            phone.Do("refresh");
            phone.Shows("12 rue des Lilas / 59000 Lille");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Documents_OfAnEtape_AFileTappedIsDownloadedToThePhone()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap VOIR TOUS LES DOCUMENTS");
            phone.Shows("Travaux · 2 documents");
            phone.Do("tap Travaux");
            phone.Shows("Attestation de marquage piquetage · 1 document");
            phone.Do("tap Attestation de marquage piquetage");
            phone.Shows("attestation-mp-tranche1.txt");
            phone.Do("tap attestation-mp-tranche1.txt");
            phone.Shows("FaEye");
            var device = Environment.GetEnvironmentVariable("DRALAVIA_DEVICE_DIR");
            phone.Screen.Pump(() => Directory.GetFiles(device, "*attestation-mp-tranche1*", SearchOption.AllDirectories).Length > 0, TimeSpan.FromSeconds(15));
            Assert.Single(Directory.GetFiles(device, "*attestation-mp-tranche1*", SearchOption.AllDirectories));
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void PointArret_SignaledOnATranche_IsHeldByTheServer_AndListed()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Points d'arrêt", "tap Saisir un point d'arrêt");
            phone.Shows("Réalisation");
            // The étapes unfold level by level down to their tranches.
            phone.Do("tap Réalisation");
            phone.Shows("Conception");
            phone.Do($"tap {phone.Number("Réalisation") + 1}");
            phone.Shows("Travaux");
            phone.Do("tap Travaux");
            phone.Shows("Tranche 2 - impasse des Roses");
            phone.Do("tap Tranche 2 - impasse des Roses");
            phone.Shows("== Créer un point d'arrêt ==");
            phone.Shows("Marie Martin (marie.martin@travaux-nord.example)");
            phone.Do($"type {phone.Number("(Objet)")} Regard bouché",
                $"type {phone.Number("(Problème)")} Le regard de la chambre 3 est rempli de gravats.",
                "tap Signaler ce point d'arrêt");
            phone.Shows("2 point(s) d'arrêt");
            phone.Shows("Travaux tranche 2 · DA-2024-0101 · Regard bouché · Jean Dupont");

            var pas = phone.Get("/0/EchangePointArret/ByAffaire?idAffaire=101");
            Assert.Contains(pas, p => (string)p["Objet"] == "Regard bouché" && (string)p["Probleme"] == "Le regard de la chambre 3 est rempli de gravats.");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Contact_PostedOnAnAffaire_IsHeldByTheServer_AndListed()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Contact", "tap Saisir un contact");
            phone.Shows("Tranche 1 - rue des Lilas");
            phone.Do($"tap {phone.Number("Travaux")}"); // the Travaux of tranche 1
            phone.Shows("== Saisir un contact ==");
            phone.Do($"type {phone.Number("(Destinataire)")} marie.martin@travaux-nord.example",
                $"type {phone.Number("(Objet)")} Clôture de la tranchée",
                $"type {phone.Number("(Message)")} La tranchée sera refermée jeudi.", "tap Envoyer");
            phone.Shows("Contact crée avec succès");
            // The Contact tab shows the new contact without being pulled.
            phone.Do("alert yes");
            phone.Shows("2 contact(s)");
            phone.Shows("Clôture de la tranchée");

            var contacts = phone.Get("/0/Contact/Affaire/101");
            Assert.Contains(contacts, c => (string)c["Objet"] == "Clôture de la tranchée" && (string)c["Message"] == "La tranchée sera refermée jeudi.");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void ATraiter_CountsThePointsArretWaiting_AndListsThem()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap À traiter");
            phone.Shows("Point d'arrêt · 1");
            phone.Do("tap Point d'arrêt · 1");
            phone.Shows("1 point(s) d'arrêt");
            phone.Shows("Réseau non repéré · Marie Martin");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void PointArret_AnsweredFromATraiter_AnEmptyAnswerIsRefused_TheAnswerIsHeldByTheServer()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap À traiter");
            phone.Shows("Point d'arrêt · 1");
            phone.Do("tap Point d'arrêt · 1");
            phone.Shows("Réseau non repéré · Marie Martin");
            phone.Do("tap Réseau non repéré · Marie Martin");
            phone.Shows("Envoyer votre réponse");
            phone.Do("tap Envoyer votre réponse");
            phone.Shows("La réponse est obligatoire");
            phone.Do("alert yes", "type 1 Tranchée déviée de 2 m.", "tap Envoyer votre réponse");
            phone.Shows("1 point(s) d'arrêt");
            Assert.Contains(phone.Get("/0/EchangePointArret/ByAffaire?idAffaire=101"), p => (string)p["Reponse"] == "Tranchée déviée de 2 m.");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Contact_FromATraiter_ListsEachAttachmentOnce_AndSolderContactClosesIt()
        {
            using var phone = new AppOnPhone();
            // Marie Martin sends Jean Dupont a contact with two files.
            using (var http = phone.As("mmartin"))
                Assert.True(http.PostAsync(phone.Server.Url + "/0/Contact/DeposeMultipart", new MultipartFormDataContent
                {
                    { new StringContent("{\"FkIdAffaireEtape\":1002,\"Objet\":\"Plans de la tranchée\",\"Message\":\"Les plans sont joints.\",\"DestinataireId\":\"11111111-1111-1111-1111-111111111111\"}"), "contact" },
                    { new ByteArrayContent(new byte[] { 1 }), "file", "plan-a.txt" },
                    { new ByteArrayContent(new byte[] { 2 }), "file", "plan-b.txt" }
                }).Result.IsSuccessStatusCode);
            phone.ToHome();
            phone.Do("tap À traiter");
            phone.Shows("Contact · 1");
            phone.Do("tap Contact · 1");
            phone.Shows("Plans de la tranchée");
            phone.Do("tap Plans de la tranchée");
            phone.Shows("Solder Contact");
            Assert.Equal(2, Regex.Matches(phone.Screen.Render(), @"\] plan-.\.txt").Count);
            phone.Do("tap Envoyer votre réponse");
            phone.Shows("La réponse est obligatoire");
            phone.Do("tap Solder Contact");
            phone.Shows("Réponse envoyée avec succès");
            phone.Do("alert yes");
            phone.Shows("0 contact(s)");
            Assert.Contains(phone.Get("/0/Contact/Affaire/101"), c => (string)c["Objet"] == "Plans de la tranchée" && (string)c["Closed"] != null);
            Assert.Empty(phone.Screen.Errors);
        }
    }
}
