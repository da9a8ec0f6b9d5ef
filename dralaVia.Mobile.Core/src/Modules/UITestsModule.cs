/*
 * Autofac module registering one shared automation ID service, resolvable as itself or its
 * interfaces.
 */
using Autofac;
using dralaVia.Mobile.Core.Services.UITests;

namespace dralaVia.Mobile.Core.Modules
{
    public class UITestsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Created on first resolve.
            builder.Register(_ => new AutomationIDService())
                   .AsSelf().AsImplementedInterfaces()
                   .SingleInstance();
        }
    }
}
