using System;
using System.IO;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>
    /// What the app does through the phone besides itself: its map,
    /// other apps, chosen files and page transitions, run on the phone's screen (stubs/AndroidHost)
    /// against the server replacement.
    /// </summary>
    [Collection("Host")]
    public class DeviceOnPhoneTests
    {
        [Fact]
        public void Map_CarteTab_ShowsThePinsAround_AndAMarkerTapShowsItsCard_WhosePositionMoves()
        {
            // The phone a little off the affaire, so that the tap moves the camera and the pins are built again.
            using var phone = new AppOnPhone(gps: "50.628,3.052");
            phone.ToHome();
            phone.Do("tap Carte");
            phone.Shows("marker 1: DA-2024-0101 (50.631, 3.057)");
            Assert.DoesNotContain("Extension réseau BT rue des Lilas", phone.Screen.Render());
            phone.Do("marker 1");
            phone.Shows("RESEAU · DA-2024-0101 · Extension réseau BT rue des Lilas");
            phone.Screen.Pump(() => false, TimeSpan.FromSeconds(2)); // the zone's refresh, a second after the move
            phone.Do("tap FaArrows");
            phone.Shows("(movable)");
            phone.Do("drag 1 50.64 3.07", "tap FaCheck");
            phone.Shows("La position de l'affaire a été mise à jour.");
            Assert.Equal(50.64, (double)phone.Get("/0/Affaire/One/101")["Lat"]);
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Map_AffaireMarkerDraggedAndSaved_SendsItsNewPosition()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap VOIR LA CARTE");
            phone.Shows("marker 1: DA-2024-0101");
            phone.Do("tap FaArrows");
            phone.Shows("(movable)");
            phone.Do("drag 1 50.64 3.07", "tap FaCheck");
            phone.Shows("La position de l'affaire a été mise à jour.");
            var affaire = phone.Get("/0/Affaire/One/101");
            Assert.Equal((50.64, 3.07), ((double)affaire["Lat"], (double)affaire["Lng"]));
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Directions_WithWazeInstalled_OfferItAndOpenIt()
        {
            using var phone = new AppOnPhone(apps: "waze");
            phone.ToHome();
            phone.Do("tap ITINÉRAIRE");
            phone.Shows("Itinéraire avec :");
            phone.Do("tap Waze");
            phone.Shows("other app started: android.intent.action.VIEW waze://?ll=50.631,3.057&navigate=yes");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Intervenant_Tapped_IsCalledOnceConfirmed()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Liste des intervenants");
            phone.Shows("Luc Valideur");
            phone.Do("tap Luc Valideur");
            phone.Shows("Appeler Luc Valideur au 0600000003 ?");
            phone.Do("alert yes");
            phone.Shows("other app started: android.intent.action.DIAL tel:0600000003");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Attachment_ChosenOnThePhone_IsUploadedToTheAffaire()
        {
            using var phone = new AppOnPhone();
            var storage = Directory.CreateDirectory(Android.OS.Environment.ExternalStorageDirectory.Path).FullName;
            File.WriteAllText(Path.Combine(storage, "releve.jpg"), "relevé");
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap AJOUTER UNE PIECE JOINTE");
            phone.Shows("the app asks for a file");
            phone.Do("file releve.jpg");
            phone.Shows("La photo a été envoyée.");
            Assert.Contains("releve.jpg", phone.Get("/0/Affaire/One/101")["PiecesJointesPhotos"].ToString());
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void ReleveContradictoire_Tapped_OpensItInTheErcApp()
        {
            using var phone = new AppOnPhone(apps: "erc");
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Relevés contradictoires");
            phone.Shows("Commande N°CMD-101-01");
            phone.Do("tap Commande N°CMD-101-01");
            phone.Shows("Relevé n°RC-101-01-001");
            // The amount in the phone's locale (French).
            Assert.Matches(@"Commande N°CMD-101-01 - 48\s500,00\s€", phone.Screen.Render());
            phone.Do("tap Relevé n°RC-101-01-001");
            phone.Shows("other app started: android.intent.action.VIEW erc://?NoRC=RC-101-01-001");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void ControleChantier_Sent_ReturnsToTheAffairesControles()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101", "tap Contrôle chantier");
            phone.Shows("FaPlus");
            phone.Do("tap FaPlus", "type 1 Contrôle fouille", "tap ÉTAPE SUIVANTE");
            phone.Shows("Travaux du Nord");
            phone.Do("tap Travaux du Nord", "tap Tranche 2 - impasse des Roses", "tap ÉTAPE SUIVANTE");
            phone.Shows("Sélectionnez la gamme");
            phone.Do("tap Visite préalable sécurité (VPS)", "tap ÉTAPE SUIVANTE");
            phone.Shows("Port des EPI");
            phone.Do("tap Port des EPI", "tap Conforme", "tap Valider", "tap Valider et envoyer");
            phone.Shows("Choix du valideur");
            phone.Do("tap Sélectionner", "tap Luc Valideur", "tap Valider et envoyer", "alert yes");
            phone.Shows("# Envoyés");
            Assert.DoesNotContain("Valider et envoyer", phone.Screen.Render());
            Assert.Empty(phone.Screen.Errors);
        }
    }
}
