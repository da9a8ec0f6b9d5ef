/*
 * Gives a GCM task service a service-tagged Autofac scope built on first access to Scope and
 * disposed in OnDestroy; after disposal Scope returns null.
 */
using Android.Gms.Gcm;
using Autofac;

namespace dralaVia.Mobile.Droid.App
{
    public abstract class ScopedGcmTaskService : GcmTaskService
    {
        private bool _noScopeInit;
        private ILifetimeScope _scope;

        public ILifetimeScope Scope => ScopeInit();

        public override void OnDestroy()
        {
            ScopeDestroy();
            base.OnDestroy();
        }

        private ILifetimeScope ScopeInit()
        {
            if (_noScopeInit)
            {
                return _scope;
            }

            if (_scope != null)
            {
                return _scope;
            }

            _scope = this.BuildServiceContainer();
            return _scope;
        }

        /// <summary>
        /// Virtual so subclasses can extend teardown; an override that skips the base leaves the
        /// scope undisposed.
        /// </summary>
        protected virtual void ScopeDestroy()
        {
            _noScopeInit = true;
            if (_scope != null)
            {
                _scope.Dispose();
                _scope = null;
            }
        }
    }
}
