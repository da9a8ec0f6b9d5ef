/*
 * Base for services tied to a user and an affair. It resolves the user provider and
 * AffairesService from the scope handed to DataServiceBase, and it exposes two settable refresh
 * delays that both default to 60.
 */
using Autofac;
using belvaRix.Contracts.Api;

namespace dralaVia.Mobile.Core.Services
{
    public abstract class UserAffaireBoundServiceBase : DataServiceBase
    {
        protected AffairesService AffairesService { get; }
        protected IApiUserProvider UserProvider { get; }
        public int DelayRefreshMine { get; set; } = 60;
        public int DelayRefreshAffaire { get; set; } = 60;

        protected UserAffaireBoundServiceBase(ILifetimeScope scope) : base(scope)
        {
            UserProvider = Scope.Resolve<IApiUserProvider>();
            AffairesService = Scope.Resolve<AffairesService>();
        }
    }
}
