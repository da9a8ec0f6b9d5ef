/*
 * Base for repositories: holds the database context and a static lock that every subclass instance
 * shares.
 */
using dralaVia.EfCore;

namespace dralaVia.Mobile.Core.Repositories.Base
{
    public abstract class RepositoryBase
    {
        protected readonly static object RepositoryLock = new object();
        protected ApplicationDbContext Context { get; }

        protected RepositoryBase(ApplicationDbContext context)
        {
            Context = context;
        }
    }
}
