/*
 * Lets a component expose the Autofac lifetime scope it owns.
 */
using Autofac;

namespace dralaVia.Mobile.Droid.App
{
    public interface IScopedComponent
    {
        ILifetimeScope Scope { get; }
    }
}
