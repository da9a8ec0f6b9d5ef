/*
 * Registers ApplicationDbContext in Autofac, built with the container's IFileService and exposed
 * as itself and its interfaces.
 */
using Autofac;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Interfaces;

namespace dralaVia.Mobile.Core.Modules.Base
{
    public class DbContextModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // No lifetime is set, so Autofac's default gives each resolution a new context.
            builder.Register(b => new ApplicationDbContext(b.Resolve<IFileService>())).AsSelf().AsImplementedInterfaces();
        }
    }
}
