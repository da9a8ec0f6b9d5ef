/*
 * Registers one client per web service endpoint as a container-wide singleton, exposed under its
 * concrete class and every interface it implements. Each client is built on its first resolve and
 * then shared by all later resolves from any scope. Autofac activates single-instance components
 * in the root lifetime scope, so the ILifetimeScope each client receives is the root scope.
 * Anything a client resolves through that scope also lives until the container is disposed.
 */
using System;
using Autofac;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.WebServices;
using dralaVia.Mobile.Core.Services;
using dralaVia.Mobile.Core.Network;
using dralaVia.Mobile.Core.Storage;
using dralaVia.Mobile.Core.Repositories;
using dralaVia.Mobile.Core.Synchronization;
using Plugin.Calendars.Abstractions;
using Plugin.Calendars;

namespace dralaVia.Mobile.Core.Modules
{
    /// <summary>
    /// Module qui doit être enregistré avec le reste des enregistrements de service Web.
    /// </summary>
    public class WebServiceClientModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // Registration order matters only when two clients implement the same interface; a
            // plain resolve of that interface then returns the one registered last.
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceAffaires(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceAttestationAchevementTravaux(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceAuthentification(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceBranchement(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceContacts(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceControleChantiers(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceCoordinationSecurite(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceDownload(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceEchangePointArret(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceFicheComptage(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceGammeControle(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceInfo(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceIntervenants(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceMarquagePiquetage(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceNotifications(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServicePushRegistration(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceRelevesContradictoires(b.Resolve<ILifetimeScope>()));
            RegisterSingleInstanceAsSelfAsImplementedInterfaces(builder, b => new WebServiceWorkflow(b.Resolve<ILifetimeScope>()));
        }

        /// <summary>
        /// Unlike the helper in the services module, this one returns nothing, so callers cannot
        /// chain extra settings onto a registration. The order of SingleInstance, AsSelf and
        /// AsImplementedInterfaces does not change the resulting registration.
        /// </summary>
        private void RegisterSingleInstanceAsSelfAsImplementedInterfaces<T>(ContainerBuilder builder, Func<IComponentContext, T> @delegate)
        {
            builder.Register(@delegate).SingleInstance().AsSelf().AsImplementedInterfaces();
        }
    }
}
