using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.AAT;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.WebServices;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace dralaVia.Tests.Core
{
    [Collection("Core")]
    public class LocalStoreTests
    {
        /// <summary>
        /// The context migrates a new file when created: every mapped table and column must then
        /// be there, so one row of each entity type is written and read back.
        /// </summary>
        [Fact]
        public void Migrate_on_a_new_file_gives_every_DbSet_a_table_to_write_and_read()
        {
            using var host = new CoreHost();
            var sets = typeof(ApplicationDbContext).GetProperties()
                .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => p.PropertyType.GetGenericArguments()[0]).ToArray();
            Assert.True(sets.Length > 50);

            using (var ctx = host.Get<ApplicationDbContext>())
            {
                foreach (var type in sets)
                {
                    var row = Activator.CreateInstance(type);
                    foreach (var key in ctx.Model.FindEntityType(type).FindPrimaryKey().Properties.Where(k => k.ClrType == typeof(string)))
                        key.PropertyInfo.SetValue(row, "k");
                    ctx.Add(row);
                }
                ctx.SaveChanges();
            }

            using (var ctx = host.Get<ApplicationDbContext>())
            {
                foreach (var type in sets)
                {
                    var read = (IQueryable<object>)typeof(DbContext).GetMethod(nameof(DbContext.Set), Type.EmptyTypes).MakeGenericMethod(type).Invoke(ctx, null);
                    Assert.Single(read.ToList());
                }
            }
        }

        /// <summary>
        /// Storing a fresher copy replaces the affaire's fields and intervenants but keeps what
        /// only the device knows (last visit, file sync); deleting removes the intervenants too.
        /// </summary>
        [Fact]
        public void Affaire_refresh_keeps_local_state_and_delete_removes_intervenants()
        {
            using var host = new CoreHost();
            var repository = host.Get<AffairesRepository>();

            repository.FullInsertOrUpdate(Affaire(101, "Ancien libellé", "a", "b"));
            repository.TouchLastAccess(101);
            repository.AutoSyncEnabledSet(101, true);
            repository.FullInsertOrUpdate(Affaire(101, "Nouveau libellé", "c"));

            var stored = repository.OneById(101);
            Assert.Equal("Nouveau libellé", stored.Libelle);
            Assert.Equal(new[] { "c" }, stored.IntervenantsAffaire.Select(i => i.Id));
            Assert.NotNull(repository.LastAccessById(101));
            Assert.True(repository.AutoSyncEnabledGet(101));

            repository.DeleteById(101);
            using var ctx = host.Get<ApplicationDbContext>();
            Assert.Empty(ctx.Affaires.ToList());
            Assert.Empty(ctx.IntervenantsAffaire.ToList());
        }

        /// <summary>
        /// The repositories' raw SQL setters write their ? parameters.
        /// </summary>
        [Fact]
        public void Raw_sql_setter_writes_its_values()
        {
            using var host = new CoreHost();
            host.Get<AatRepository>().ForceInsertOrUpdate(new AttestationAchevementTravaux { Id = 7, FkIdAffaire = 101 });
            var at = new DateTime(2024, 5, 2, 8, 0, 0, DateTimeKind.Utc);

            Assert.Equal(1, host.Get<AatRepository>().LastFilesSyncSet(7, at));
            Assert.Equal(at, host.Get<AatRepository>().LastFilesSyncGet(7));
        }

        /// <summary>
        /// Saved offline, a new marking-staking and its operator and certificate take local ids
        /// below zero and wait to be sent; deleting a local one removes all three rows, and one
        /// that the server does not take stays to be sent.
        /// </summary>
        [Fact]
        public async Task Offline_marquage_piquetage_gets_local_ids_and_local_delete_removes_its_rows()
        {
            using var host = new CoreHost();
            await host.Device.SetIdentifyFromJwt(CoreHost.Token("j.dupont@example.org"));
            var service = host.Get<MarquagePiquetageService>();

            var first = await service.SaveAsync(Marquage(), new IUploadPieceJointe[0]);
            var second = await service.SaveAsync(Marquage(), new IUploadPieceJointe[0]);

            Assert.Equal(-1, first.Id);
            Assert.Equal(-2, second.Id);
            Assert.Equal("j.dupont@example.org", first.Author);
            var stored = (await service.OneAsync(-1)).Exploitants.Single();
            Assert.True(stored.Id < 0);
            Assert.Equal(stored.FkIdAttestation, stored.Attestation.Id);
            Assert.Equal(new[] { -2, -1 }, service.AllPending().Select(m => m.Id).OrderBy(i => i));

            Assert.True(await service.Delete(-1));
            using var ctx = host.Get<ApplicationDbContext>();
            Assert.Equal(new[] { -2 }, ctx.MarquagesPiquetages.ToList().Select(m => m.Id).ToArray());
            Assert.Single(ctx.ExploitantsReseau.ToList());
            Assert.Single(ctx.AttestationsMarquagePiquetage.ToList());

            host.Device.IsConnected = true;
            ApiRequestBuilder.OverrideUrl("http://127.0.0.1:9");
            await service.PushPending(default);
            Assert.Equal(new[] { -2 }, service.AllPending().Select(m => m.Id).ToArray());
        }

        /// <summary>
        /// A local contrôle stored again keeps its answers; a checklist stored without questions
        /// is left out of the list a new contrôle offers.
        /// </summary>
        [Fact]
        public void Local_controle_stored_again_keeps_its_answers_and_checklists_without_questions_are_left_out()
        {
            using var host = new CoreHost();
            var controles = host.Get<ControleChantierRepository>();
            var controle = new ControleChantierControle { Id = -1, FkIdAffaire = 101 };
            controle.Items.Add(new ControleChantierReponse { FkIdQuestion = 261, Value = 1 });
            controles.FullForceInsertOrUpdate(controles.FullForceInsertOrUpdate(controle));
            Assert.Equal(new[] { 261 }, controles.AllByIdAffaire(101).Single().Items.Select(i => i.FkIdQuestion));

            var gammes = host.Get<GammeControleRepository>();
            var gamme = new GammeControle { Id = 26 };
            gamme.Questions.Add(new GammeControleQuestion { Id = 261 });
            gammes.FullInsertUpdate(gamme);
            gammes.FullInsertUpdate(new GammeControle { Id = 27 });
            Assert.Equal(new[] { 26 }, gammes.All().Select(g => g.Id));
        }

        /// <summary>
        /// An affaire's workflows read again from the device come with the affaire's steps, as
        /// from the server; a workflow step sent without expected files is stored.
        /// </summary>
        [Fact]
        public async Task Workflows_from_the_device_keep_the_affaire_steps_and_a_step_without_files_is_stored()
        {
            using var server = new StubServer();
            using var host = new CoreHost(connected: true);
            ApiRequestBuilder.OverrideUrl(server.Url);
            await host.Get<IWebServiceAuthentification>().AuthLoginNew("jdupont", "jdupont");
            var service = host.Get<WorkflowService>();

            var online = await service.WorkflowsWithFilesByIdAffaire(101, false);
            host.Device.IsConnected = false;
            var stored = await service.WorkflowsWithFilesByIdAffaire(101, false);
            Assert.Equal(online.Etapes.Select(e => e.Id).OrderBy(i => i), stored.Etapes.Select(e => e.Id).OrderBy(i => i));

            var workflows = host.Get<WorkflowRepository>();
            workflows.FullInsertUpdate(new EtapeWorkflow { Id = 60, Fichiers = null });
            Assert.Contains(60, workflows.All().Select(w => w.Id));
        }

        /// <summary>
        /// A fiche comptage stored again is replaced whole or not at all: when its new meter
        /// clashes with another sheet's, the sheet keeps its old meter.
        /// </summary>
        [Fact]
        public void Fiche_comptage_stored_again_stays_as_it_was_when_the_new_copy_cannot_be_stored()
        {
            using var host = new CoreHost();
            var repository = host.Get<FicheComptageRepository>();
            repository.InsertOrUpdate(Fiche(10, 1), false, false);
            repository.InsertOrUpdate(Fiche(11, 2), false, false);

            Assert.ThrowsAny<Exception>(() => repository.InsertOrUpdate(Fiche(11, 1), false, false));
            using var ctx = host.Get<ApplicationDbContext>();
            Assert.Equal(new[] { 2 }, ctx.Compteurs.ToList().Where(c => c.FkIdFicheComptage == 11).Select(c => c.Id));
        }

        private static FicheComptage Fiche(int id, int compteur) =>
            new FicheComptage { Id = id, FkIdAffaire = 201, Compteurs = new List<Compteur> { new Compteur { Id = compteur, FkIdFicheComptage = id } } };

        internal static Affaire Affaire(int id, string libelle, params string[] intervenants)
        {
            var a = new Affaire { Id = id, NumAffaire = "DA-2024-0" + id, Libelle = libelle, TypeDossier = 1 };
            a.IntervenantsAffaire.AddRange(intervenants.Select(i => new IntervenantAffaire { Id = i, NomPrenom = i }));
            return a;
        }

        private static MarquagePiquetage Marquage()
        {
            var mp = new MarquagePiquetage { FkIdAffaire = 101, Lieu = "rue des Lilas" };
            mp.Exploitants.Add(new ExploitantReseau { Libelle = "Gaz", Attestation = new AttestationMarquagePiquetage { PersonName = "M. Gaz" } });
            return mp;
        }
    }
}
