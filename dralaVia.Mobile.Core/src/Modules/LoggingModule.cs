/*
 * Autofac module registering a wrapper around the resolved ILogger.
 */
using Autofac;
using dralaVia.Mobile.Core.Logging;

namespace dralaVia.Mobile.Core.Modules
{
    public class LoggingModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // Resolvers must supply a named string parameter "type"; with the default lifetime,
            // each resolve builds a new wrapper.
            builder.Register((b, p) => new CategoryLoggerWrapper(b.Resolve<ILogger>(), p.Named<string>("type")))
                   .AsSelf().AsImplementedInterfaces();
        }
    }
}
