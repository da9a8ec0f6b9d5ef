using System;
using Newtonsoft.Json.Linq;
using dralaVia.Mobile.Core.Configuration;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>
    /// The app's forms and settings, run as a user does them on the phone's
    /// screen (stubs/AndroidHost), against the server replacement.
    /// </summary>
    [Collection("Host")]
    public class FormsOnPhoneTests
    {
        [Fact]
        public void Preferences_SynchroniserMaintenant_RunsTheWholeSync()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            var signedIn = Settings.Current.LastSyncDate;
            phone.Do("tap Configurer", "tap Préférences");
            phone.Shows("Dernière synchronisation : ");
            phone.Do("tap Synchroniser maintenant");
            phone.Shows("Synchronisation en tache de fond démarrée");
            // The date is set only once every step of the sync has gone through.
            Assert.True(phone.Screen.Pump(() => Settings.Current.LastSyncDate > signedIn, TimeSpan.FromSeconds(30)));
            Assert.Empty(phone.Screen.Errors);
        }

        /// <summary>Up to a new contrôle's page: a VPS on tranche 2 of DA-2024-0101, its question answered.</summary>
        static void NewControle(AppOnPhone phone)
        {
            phone.ToHome();
            phone.Do("tap DA-2024-0101");
            phone.Shows("Contrôle chantier");
            phone.Do("tap Contrôle chantier");
            phone.Shows("FaPlus");
            phone.Do("tap FaPlus");
            phone.Shows("Saisissez le libellé du contrôle");
            phone.Do("type 1 Contrôle fouille", "tap ÉTAPE SUIVANTE");
            phone.Shows("Travaux du Nord");
            phone.Do("tap Travaux du Nord");
            phone.Shows("Tranche 2 - impasse des Roses");
            phone.Do("tap Tranche 2 - impasse des Roses", "tap ÉTAPE SUIVANTE");
            phone.Shows("Sélectionnez la gamme");
            phone.Do("tap Visite préalable sécurité (VPS)", "tap ÉTAPE SUIVANTE");
            phone.Shows("Port des EPI");
            phone.Do("tap Port des EPI");
            phone.Shows("Non observé");
            phone.Do("tap Conforme", "tap Valider");
            phone.Shows("Points contrôlés : 1/1");
        }

        [Fact]
        public void ControleChantier_NewVpsAnswered_IsSavedAsADraftOnTheServer()
        {
            using var phone = new AppOnPhone();
            NewControle(phone);
            phone.Do("tap Enregistrer brouillon");
            phone.Shows("# Brouillons");
            phone.Shows("Contrôle fouille");
            var draft = (JObject)phone.Get("/0/ControleChantier/Me")[0];
            Assert.Equal(("Contrôle fouille", 0, 2, 26), ((string)draft["Libelle"], (int)draft["Status"], (int)draft["Tranche"], (int)draft["FkIdGammeControle"]));
            Assert.Equal(1, (int)draft["Items"][0]["Value"]);
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void ControleChantier_SentToAValidator_AwaitsHisValidation()
        {
            using var phone = new AppOnPhone();
            NewControle(phone);
            phone.Do("tap Valider et envoyer");
            phone.Shows("Choix du valideur");
            phone.Do("tap Sélectionner");
            phone.Shows("Luc Valideur");
            // Chosen after a search, removed, and the list opened again with the search kept.
            phone.Do("type 2 luc", "tap Luc Valideur", "tap 1", "tap Sélectionner");
            phone.Shows("search: \"luc\"");
            phone.Do("tap Luc Valideur");
            phone.Shows("Valider et envoyer");
            phone.Do("tap Valider et envoyer");
            phone.Shows("Vous ne pourrez plus le modifier");
            phone.Do("alert yes");
            Assert.True(phone.Screen.Pump(() => !phone.Screen.Render().Contains("Choix du valideur"), TimeSpan.FromSeconds(30)));
            var sent = phone.Get("/0/ControleChantier/Me")[0];
            Assert.Equal(2, (int)sent["Status"]);
            Assert.Equal("33333333-3333-3333-3333-333333333333", (string)sent["FkIdValideurVoulu"]);
            Assert.Empty(phone.Screen.Errors);
        }
        [Fact]
        public void MarquagePiquetage_NewTravauxAttestation_IsSavedAsADraftOnTheServer()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101");
            phone.Shows("Marquage piquetage");
            phone.Do("tap Marquage piquetage");
            phone.Shows("FaPlus");
            phone.Do("tap FaPlus");
            phone.Shows("Type de Marquage Piquetage");
            phone.Do("tap Valider");
            phone.Shows("Type du Marquage Piquetage non défini");
            phone.Do("tap Travaux", "tap Valider");
            phone.Shows("Référence GU");
            phone.Do("type 1 DICT2026120001", "tap DT/DICT conjointe");
            phone.Shows("Affleurants visibles");
            phone.Do("tap Réponses aux DT", "tap Valider");
            phone.Shows("ÉTAPE SUIVANTE");
            phone.Do("tap ÉTAPE SUIVANTE");
            phone.Shows("Nature des travaux");
            phone.Do("tap Terrassement / fouille / excavation");
            phone.Shows("Quelles sont les techniques à employer ?");
            phone.Do("tap Trancheuse", "tap Valider");
            phone.Shows("ÉTAPE SUIVANTE");
            phone.Do("tap ÉTAPE SUIVANTE");
            phone.Shows("Zone du marquage");
            phone.Do("type 3 Rue des Lilas, côté pair", "tap ÉTAPE SUIVANTE");
            phone.Shows("Réseaux et exploitants");
            phone.Do("tap Electricité");
            phone.Shows("Nom de l'exploitant");
            phone.Do("alert Enedis", "tap SUIVANT");
            phone.Shows("Sauvegarder en brouillon");
            phone.Do("tap Sauvegarder en brouillon");
            phone.Shows("Rue des Lilas, côté pair · Brouillon · Travaux");
            var draft = phone.Get("/0/MarquagePiquetage/ByAffaire?idAffaire=101").Last;
            Assert.Equal(("DICT2026120001", "Rue des Lilas, côté pair", "Enedis"),
                ((string)draft["GuichetUnique"], (string)draft["Lieu"], (string)draft["Exploitants"][0]["Libelle"]));
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void FicheComptage_NewConsommationSheet_IsSavedOnTheServer()
        {
            using var phone = new AppOnPhone();
            ToFicheComptageHome(phone);
            phone.Do("tap FaPlus");
            phone.Shows("Sélectionnez les tâches à effectuer :");
            phone.Do("tap Suivant");
            phone.Shows("Choisissez la tâche à compléter :");
            phone.Do("tap Enregistrer");
            phone.Shows("Rédigée par jean.dupont@solrenor.example · Brouillon");
            var saved = phone.Get("/0/FicheComptage/ByAffaire?idAffaire=201&typeUtilisation=1").Last;
            Assert.Equal("BR-2024-0201", (string)saved["InformationsGenerales"]["NumeroAffaire"]);
            Assert.Equal(1, (int)saved["Disjoncteurs"][0]["TypeGeste"]);
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Storage_ForgettingAnOpenedAffaire_RemovesItFromTheDevice()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101");
            phone.Shows("Contrôle chantier");
            phone.Do("back");
            phone.Shows("Accueil *");
            phone.Do("tap Configurer", "tap Espace Utilisé");
            phone.Shows("DA-2024-0101 · Lille");
            phone.Do("tap FaSquareO");
            phone.Shows("1 affaire(s) sélectionnée(s)");
            phone.Do("tap Oublier");
            phone.Shows("Effacer toutes les données des affaires sélectionnées.");
            phone.Do("alert yes");
            phone.Shows("Aucune affaire n'est enregistrée sur l'appareil");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Aat_ForANewTranche_IsSavedAsADraft_ThenSignedAndSentToAValidator()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap DA-2024-0101");
            phone.Shows("AAT");
            phone.Do("tap AAT");
            phone.Shows("Attestation d'achèvement des travaux");
            phone.Do("tap FaPlus");
            phone.Shows("Sélectionnez une tranche");
            phone.Do("tap Tranche 2 - impasse des Roses");
            phone.Shows("Sauvegarder en Brouillon");
            phone.Do("tap Sauvegarder en Brouillon");
            Assert.True(phone.Screen.Pump(() => phone.Get("/0/AttestationAchevementTravaux/ByAffaire?idAffaire=101") is JArray { Count: 2 }, TimeSpan.FromSeconds(30)));
            var draft = phone.Get("/0/AttestationAchevementTravaux/ByAffaire?idAffaire=101").Last;
            Assert.Equal(("Tranche 2 - impasse des Roses", 1), ((string)draft["TrancheName"], (int)draft["Status"]));
            phone.Do("tap Signer et envoyer");
            phone.Shows("Choix du Valideur");
            phone.Do("tap 1");
            phone.Shows("Luc Valideur");
            phone.Do("tap Luc Valideur", "tap Signer et Envoyer");
            phone.Shows("Tranche 2 - impasse des Roses · A valider");
            var sent = phone.Get("/0/AttestationAchevementTravaux/ByAffaire?idAffaire=101").Last;
            Assert.Equal((2, "33333333-3333-3333-3333-333333333333"), ((int)sent["Status"], (string)sent["FkIdValideurVoulu"]));
            Assert.Empty(phone.Screen.Errors);
        }

        /// <summary>Up to the home of BR-2024-0201's consommation sheets.</summary>
        static void ToFicheComptageHome(AppOnPhone phone)
        {
            phone.ToHome();
            phone.Do("tap BRANCHEMENT");
            phone.Shows("BR-2024-0201");
            phone.Do("tap BR-2024-0201");
            phone.Shows("Fiche comptage Consommation");
            phone.Do("tap Fiche comptage Consommation");
            phone.Shows("Fiches Comptage Consommation");
        }

        /// <summary>From that home, BR-2024-0201's sheet filled up to its last step (Terminer).</summary>
        static void ToFicheComptageTerminer(AppOnPhone phone)
        {
            ToFicheComptageHome(phone);
            phone.Do("tap PDL n° 14250000000001");
            phone.Shows("Sélectionnez les tâches à effectuer :");
            phone.Do("tap Suivant");
            phone.Shows("Choisissez la tâche à compléter :");
            phone.Do("tap Organe de coupure");
            phone.Shows("Sélectionnez son intensité");
            phone.Do("tap 60A", "tap T00", "tap SUIVANT", "tap 2 fils", "tap SUIVANT");
            phone.Shows("Coupure la plus accessible");
            phone.Do("pick 6 CCPI", "tap SUIVANT", "tap VALIDER", "tap CONSUEL");
            phone.Shows("Quel est le numéro de CONSUEL ?");
            phone.Do("type 4 12345678901234", "tap SUIVANT", "tap SUIVANT", "tap VALIDER");
            phone.Shows("Terminer");
        }

        [Fact]
        public void FicheComptage_CompletedAndSubmitted_IsListedAmongTheSubmittedPdfs()
        {
            using var phone = new AppOnPhone();
            ToFicheComptageTerminer(phone);
            phone.Do("tap Terminer", "tap Confirmer et Valider");
            phone.Shows("Complétée");
            phone.Do("tap Soumettre", "alert yes");
            phone.Shows("Soumise");
            phone.Do("tap Accéder aux PDF des fiches soumises");
            phone.Shows("Solrenor");
            // Opened, the list is the one the affaire's page cached; pulled down, it is the server's.
            phone.Do("refresh");
            phone.Shows("Fiche de comptage 1");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void FicheComptage_FinishedOfflineWithTheLr_IsSubmittedAtTheSync()
        {
            using var phone = new AppOnPhone();
            ToFicheComptageTerminer(phone);
            phone.Do("network off", "tap Terminer", "tap Oui", "tap Confirmer et Valider");
            phone.Shows("Non synchronisée");
            phone.Do("network on", "back", "back", "tap Configurer", "tap Préférences", "tap Synchroniser maintenant");
            phone.Shows("Synchronisation en tache de fond démarrée");
            Assert.True(phone.Screen.Pump(() => (int)phone.Get("/0/FicheComptage/One?id=1")["TypeStatutEnum"] == 2, TimeSpan.FromSeconds(30)));
            Assert.Contains("fiche-comptage-1.txt", phone.Get("/0/Branchement/Documents?id=201").ToString());
            Assert.Empty(phone.Screen.Errors);
        }

        /// <summary>From the MP home, an MP's four steps up to its attestations (jdupont may validate).</summary>
        static void ToMarquagePiquetageRecap(AppOnPhone phone, string card)
        {
            phone.Shows(card);
            phone.Do("tap " + card);
            foreach (var (shown, next) in new[] { ("Type de déclaration", "ÉTAPE SUIVANTE"), ("Nature des travaux", "ÉTAPE SUIVANTE"),
                         ("Zone du marquage", "ÉTAPE SUIVANTE"), ("Réseaux et exploitants retenus", "SUIVANT") })
            {
                phone.Shows(shown);
                phone.Do("tap " + next);
            }
            phone.Shows("pièce(s) jointe(s)");
        }

        static void ToMarquagePiquetageHome(AppOnPhone phone)
        {
            phone.Do("tap DA-2024-0101");
            phone.Shows("Marquage piquetage");
            phone.Do("tap Marquage piquetage");
            phone.Shows("Marquage et Piquetage");
        }

        [Fact]
        public void MarquagePiquetage_RefusedSubmittedAgainThenValidated_OpensReadOnly()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            ToMarquagePiquetageHome(phone);
            ToMarquagePiquetageRecap(phone, "Rue des Lilas, Lille · En attente de validation");
            phone.Do("tap Refuser", "alert yes");
            ToMarquagePiquetageRecap(phone, "Rue des Lilas, Lille · Brouillon");
            phone.Do("tap Réseau gaz (GRDF)");
            phone.Shows("Le marquage doit-il être fait par l'exploitant ?");
            phone.Do("tap Non", "tap Flexible", "tap A", "tap Enregistrer");
            phone.Shows("Soumettre");
            phone.Do("tap Soumettre");
            phone.Shows("Choix du Valideur");
            phone.Do("tap 1");
            phone.Shows("Luc Valideur");
            phone.Do("tap Luc Valideur", "tap Soumettre", "alert yes");
            ToMarquagePiquetageRecap(phone, "Rue des Lilas, Lille · En attente de validation");
            var sent = phone.Get("/0/MarquagePiquetage/One?id=1");
            Assert.Equal((2, "33333333-3333-3333-3333-333333333333"), ((int)sent["Status"], (string)sent["FkIdValideur"]));
            phone.Do("tap Sauvegarder et valider", "alert yes");
            phone.Shows("Rue des Lilas, Lille · Validée");
            Assert.DoesNotContain("Inconnu", phone.Screen.Render());
            phone.Do("tap Rue des Lilas, Lille");
            phone.Shows("Nom du valideur : Jean Dupont");
            Assert.Equal(1, (int)phone.Get("/0/MarquagePiquetage/One?id=1")["Status"]);
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void MarquagePiquetage_DeletionUndoneOffline_ThenDeleted()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            ToMarquagePiquetageHome(phone);
            ToMarquagePiquetageRecap(phone, "Rue des Lilas, Lille");
            phone.Do("network off", "tap Supprimer", "alert yes");
            phone.Shows("Supprimé · ");
            phone.Do("tap Supprimé · ");
            phone.Shows("Souhaitez-vous annuler la suppression?");
            phone.Do("tap Oui");
            phone.Shows("Modifié · ");
            phone.Do("network on");
            ToMarquagePiquetageRecap(phone, "Rue des Lilas, Lille");
            phone.Do("tap Supprimer", "alert yes");
            Assert.True(phone.Screen.Pump(() => phone.Get("/0/MarquagePiquetage/ByAffaire?idAffaire=101") is JArray { Count: 0 }, TimeSpan.FromSeconds(30)));
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void MarquagePiquetage_AwaitingValidation_OpensReadOnlyForItsAuthor_AndItsAttestationsAreListed()
        {
            using var phone = new AppOnPhone();
            phone.Do("tap Externe à Solrenor");
            phone.Shows("browser: Connexion");
            phone.Do("type 1 mmartin", "type 2 mmartin", "tap Se connecter");
            phone.Shows("Me le Rappeler");
            phone.Do("tap Me le Rappeler");
            ToMarquagePiquetageHome(phone);
            phone.Do("tap Rue des Lilas, Lille");
            phone.Shows("Date de soumission");
            phone.Do("back");
            phone.Shows("Attestation de marquage piquetage");
            phone.Do("tap Attestation de marquage piquetage");
            phone.Shows("attestation-mp-tranche1.txt");
            Assert.Empty(phone.Screen.Errors);
        }
    }
}