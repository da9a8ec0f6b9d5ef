/*
 * Registers the external-data services with Autofac so each can be resolved by its concrete class
 * or by any interface it implements. Every registration goes through one helper that wraps a
 * factory lambda. Under Autofac's default lifetime, each resolve runs the lambda again and yields
 * a new instance; only the fiche comptage validation service is shared. Most factories pass the
 * current ILifetimeScope to the service.
 */
using System;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using dralaVia.Mobile.Core.DependencyInjection;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Repositories.FileRepositories;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Services.Externes;
using dralaVia.Mobile.Core.Services.Files;
using dralaVia.Mobile.Core.Synchronization;
using dralaVia.Mobile.Core.WebServices;

namespace dralaVia.Mobile.Core.Modules.Externes
{
    public class ExterneDataServicesModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // The lambdas run at resolve time rather than here, so a missing dependency surfaces
            // as a resolution error on the first request. If two of these types implement the same
            // interface, a plain resolve of that interface returns the one registered last, so
            // reordering these lines can change which implementation callers get.
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new AffairesService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new AffairesExterneService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new PointArretService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new ContactService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new WorkflowService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new AffaireFilesService(b.Resolve<ILifetimeScope>()));
            // These two services receive their concrete repository class directly, so that
            // repository must itself be registered as self somewhere in the container.
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new CommandeFilesService(b.Resolve<CommandeFilesRepository>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new AvenantFileService(b.Resolve<AvenantFileRepository>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new BranchementPjFilesService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new MarquagePiquetageService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new MarquagePiquetageFilesService(b.Resolve<ILifetimeScope>()));
            // ResolveOptional yields null when no CategoryLoggerWrapper is registered, so this
            // service can end up with a null Logger. The parameter from
            // ParametersHelper.NamedTypeFor is supplied when the wrapper is activated.
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new PieceJointeService(b.Resolve<PieceJointeRepository>()) { Logger = b.ResolveOptional<CategoryLoggerWrapper>(ParametersHelper.NamedTypeFor("PieceJointeService")) });
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new PendingDownloadService(b.Resolve<IComponentContext>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new FicheComptageService(b.Resolve<ILifetimeScope>()));
            // Chaining SingleInstance works because the helper returns the registration builder.
            // This factory takes no dependencies, so one instance is created on first resolve and
            // reused for the life of the container.
            RegisterAsSelfAndAsImplementedInterfaces(builder, _ => new FicheComptageValidationService()).SingleInstance();
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new CoordinationSecuriteService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new AatService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new AttestationAchevementTravauxFilesService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new ControleChantiersService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new GammeControleService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new RelevesContradictoiresService(b.Resolve<ILifetimeScope>()));
            RegisterAsSelfAndAsImplementedInterfaces(builder, b => new NotificationsService(b.Resolve<ILifetimeScope>()));
        }

        /// <summary>
        /// Returning the builder lets a caller add lifetime or other settings to an individual
        /// registration.
        /// </summary>
        private IRegistrationBuilder<T, SimpleActivatorData, SingleRegistrationStyle> RegisterAsSelfAndAsImplementedInterfaces<T>(
               ContainerBuilder b, Func<IComponentContext, T> @delegate)
        {
            return b.Register(@delegate).AsSelf().AsImplementedInterfaces();
        }
    }
}
