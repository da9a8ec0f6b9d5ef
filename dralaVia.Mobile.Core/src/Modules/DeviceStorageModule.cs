/*
 * Autofac module that registers a path generator over the root folder given to its constructor.
 */
using Autofac;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Storage;

namespace dralaVia.Mobile.Core.Modules
{
    public class DeviceStorageModule : Module
    {
        private readonly IFolder _rootDirectory;

        public DeviceStorageModule(IFolder rootDirectory)
        {
            _rootDirectory = rootDirectory;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // One shared instance, resolvable as itself or as any interface it implements.
            builder.Register(_ => new AffaireFileStoragePathGenerator(_rootDirectory)).AsSelf().AsImplementedInterfaces().SingleInstance();
        }
    }
}
