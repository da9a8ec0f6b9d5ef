/*
 * Registers these repositories in Autofac, each built by a factory that resolves its dependencies
 * when the repository is requested. RegisterRepository exposes every repository as its own type
 * and as all its interfaces. Most take only ApplicationDbContext; two also need IFileService, and
 * one takes another repository.
 */
using Autofac;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

namespace dralaVia.Mobile.Core.Modules.Externes
{
    public class ExterneRepositoriesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Each factory resolves ApplicationDbContext separately; with DbContextModule's
            // registration, every repository gets its own context, so their tracked changes are
            // not shared.
            RegisterRepository(builder, b => new AffairesRepository(b.Resolve<ApplicationDbContext>()));
            // This factory and the MarquagePiquetageFilesRepository one need IFileService in the
            // container; without it, resolving them throws a dependency resolution exception.
            RegisterRepository(builder, b => new AffairesExterneRepository(b.Resolve<ApplicationDbContext>(), b.Resolve<IFileService>()));
            RegisterRepository(builder, b => new BranchementPjRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new CommandeFilesRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AvenantFileRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AffaireNotesRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AffaireEtapesRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AffaireFilesRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new PieceJointeRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new PointArretConfigurationRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AffaireWorkflowConfigurationRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new ContactRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AffaireWorkflowConfigurationMailRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new ContactConfigurationRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new WorkflowRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new MarquagePiquetageFilesRepository(b.Resolve<ApplicationDbContext>(), b.Resolve<IFileService>()));
            // Relies on the AsSelf registration of MarquagePiquetageFilesRepository just above; it
            // receives a new files repository with its own context rather than sharing one.
            RegisterRepository(builder, b => new MarquagePiquetageRepository(b.Resolve<ApplicationDbContext>(), b.Resolve<MarquagePiquetageFilesRepository>()));
            RegisterRepository(builder, b => new FicheComptageRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new CoordinationSecuriteRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AatRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new AttestationAchevementTravauxFilesRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new GammeControleRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new ControleChantierRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new ControleChantierConfigurationRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new RelevesContradictoiresRepository(b.Resolve<ApplicationDbContext>()));
            RegisterRepository(builder, b => new PointArretRepository(b.Resolve<ApplicationDbContext>()));
        }

        /// <summary>
        /// With AsImplementedInterfaces, if two repositories implement the same interface,
        /// resolving that interface gives the one registered last, so the order of these calls
        /// matters. The lifetime stays at Autofac's default, a new instance per resolution.
        /// </summary>
        private void RegisterRepository<T>(ContainerBuilder b, System.Func<IComponentContext, T> @delegate) =>
            b.Register(@delegate).AsSelf().AsImplementedInterfaces();
    }
}
