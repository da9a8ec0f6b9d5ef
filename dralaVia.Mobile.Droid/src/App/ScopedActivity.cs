/*
 * Gives a Xamarin.Forms activity an activity-tagged Autofac scope that is created on first access
 * to Scope and disposed in OnDestroy, before the base call.
 */
namespace dralaVia.Mobile.Droid.App
{
    using Autofac;

    using Xamarin.Forms.Platform.Android;

    public class ScopedActivity : FormsAppCompatActivity, IScopedComponent
    {
        private bool _noScopeInit;
        private ILifetimeScope _scope;

        public ILifetimeScope Scope => ScopeInit();

        protected override void OnDestroy()
        {
            ScopeDestroy();
            base.OnDestroy();
        }

        /// <summary>
        /// Once ScopeDestroy has set _noScopeInit, Scope returns null rather than building a new
        /// scope for a destroyed activity.
        /// </summary>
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

            _scope = this.BuildActivityContainer();
            return _scope;
        }

        private void ScopeDestroy()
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
