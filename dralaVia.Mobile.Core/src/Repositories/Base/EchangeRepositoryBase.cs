using dralaVia.EfCore;

namespace dralaVia.Mobile.Core.Repositories.Base
{
    ///     <summary>
    ///         No filters applied on this repository
    ///     </summary>
    public abstract class EchangeRepositoryBase : RepositoryBase
    {
        /// <summary>
        /// Adds nothing to RepositoryBase; only the type differs.
        /// </summary>
        protected EchangeRepositoryBase(ApplicationDbContext dbContext) : base(dbContext) { }
    }
}
