/*
 * Reads, replaces and dates the workflow configurations stored for one affaire, matched by
 * AffaireId alone. Insert adds rows without looking for existing ones, so replacing the set means
 * calling DeleteByAffaireId and then Insert. LastSyncByAffaireId gives the newest LastSync among
 * the affaire's rows.
 */
namespace dralaVia.Mobile.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using belvaRix.Contracts.Interfaces;

    using dralaVia.EfCore;
    using dralaVia.Mobile.Core.Database.Tables.Externe;
    using dralaVia.Mobile.Core.Extensions;
    using dralaVia.Mobile.Core.Repositories.Base;

    public class AffaireWorkflowConfigurationRepository : RepositoryBase
    {
        public AffaireWorkflowConfigurationRepository(ApplicationDbContext dbContext)
            : base(dbContext)
        {
        }

        public IEnumerable<IAffaireWorkflowConfiguration> AllByAffaireId(int affaireId)
        {
            // ToList materialises the rows before returning, so enumerating the result does not
            // touch the context again.
            return Context.AffaireWorkflowConfigurations.Where(_ => _.AffaireId == affaireId).ToList();
        }

        public void DeleteByAffaireId(int affaireId)
        {
            Context.AffaireWorkflowConfigurations.RemoveRange(_ => _.AffaireId == affaireId);
            Context.SaveChanges();
        }

        public void Insert(IEnumerable<IAffaireWorkflowConfiguration> list)
        {
            foreach (var c in list)
            {
                // Each row is saved on its own, so a failure part way through leaves the earlier
                // rows stored.
                Context.AffaireWorkflowConfigurations.Add(new Table_AffaireWorkflowConfiguration(c));
                Context.SaveChanges();
            }
        }
        
        /// <summary>
        ///     Returns LastSync
        /// </summary>
        /// <param name="affaireId"></param>
        /// <returns></returns>
        public DateTime? LastSyncByAffaireId(int affaireId)
        {
            var queryResult = Context.AffaireWorkflowConfigurations.Where(_ => _.AffaireId == affaireId);

            // An affaire with no rows yields null instead of reaching Max.
            if (queryResult.Any())
            {
                return queryResult.Max(_ => _.LastSync);
            }

            return null;
        }
    }
}
