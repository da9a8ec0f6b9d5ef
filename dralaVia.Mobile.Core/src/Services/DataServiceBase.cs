using System;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.DependencyInjection;
using dralaVia.Mobile.Core.Logging;
using dralaVia.Mobile.Core.Network;

namespace dralaVia.Mobile.Core.Services
{
    public abstract class DataServiceBase : IRepository, IDisposable
    {
        private bool _disposed;

        protected ILifetimeScope Scope { get; }
        public CategoryLoggerWrapper Logger { get; }
        public IConnectivityService ConnectivityService { get; }

        protected DataServiceBase(ILifetimeScope scope)
        {
            Scope = scope;
            // Resolve throws when no IConnectivityService is registered, so construction fails
            // instead of leaving this null.
            ConnectivityService = Scope.Resolve<IConnectivityService>();
            // Resolved by a name built from the runtime subclass type, not this base, and
            // optional, so Logger is null when nothing is registered under that name.
            Logger = Scope.ResolveOptional<CategoryLoggerWrapper>(ParametersHelper.NamedTypeFor(GetType()));
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~DataServiceBase()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The Dispose() method is called when the caller is done with the instance and wants to destroy it
        /// This is the main interface method for a dispose implementation
        /// </summary>
        public void Dispose()
        {
            // Allow the child class to clean up its resources
            this.Dispose(true);

            // Tell the framework not to run the Destructor
            GC.SuppressFinalize(this);
        }

        public virtual Task Clear()
        {
            // Already completed; services with nothing to reset need not override.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Called by either the GC through the finalizer, or directly by a client (through Dispose())
        /// </summary>
        /// <param name="disposing">Differentiates a client call (true) from a GC call (false)</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so cleanup runs at most once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
        }
    }
}
