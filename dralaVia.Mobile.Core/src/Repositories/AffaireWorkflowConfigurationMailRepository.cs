/*
 * Reads, replaces and dates the mail settings attached to one workflow configuration. A mail row
 * belongs to a configuration when its AffaireId, WorkflowEtapeId, AffaireEtapeId and
 * EtapeActionPossibleId all equal the configuration's. AllByConfiguration, DeleteByConfiguration
 * and LastSyncByConfiguration each write out this same four-field filter, so a change to the key
 * must be made in all three. Insert adds rows without checking for existing ones, so replacing the
 * set means calling DeleteByConfiguration and then Insert.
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

    public class AffaireWorkflowConfigurationMailRepository : RepositoryBase
    {
        public AffaireWorkflowConfigurationMailRepository(ApplicationDbContext dbContext)
            : base(dbContext)
        {
        }

        public IEnumerable<IAffaireWorkflowConfigurationMail> AllByConfiguration(
            IAffaireWorkflowConfiguration conf)
        {
            // ToList runs the query at once, so callers get a finished list rather than a query
            // still bound to the context.
            return Context.AffaireWorkflowConfigurationMails
                .Where(
                    _ => _.AffaireId == conf.AffaireId
                         && _.WorkflowEtapeId == conf.WorkflowEtapeId
                         && _.AffaireEtapeId == conf.AffaireEtapeId
                         && _.EtapeActionPossibleId == conf.EtapeActionPossibleId)
                .ToList();
        }

        public void DeleteByConfiguration(IAffaireWorkflowConfiguration conf)
        {
            Context.AffaireWorkflowConfigurationMails.RemoveRange(
                _ => _.AffaireId == conf.AffaireId && _.WorkflowEtapeId == conf.WorkflowEtapeId
                                                   && _.AffaireEtapeId == conf.AffaireEtapeId
                                                   && _.EtapeActionPossibleId == conf.EtapeActionPossibleId);
            Context.SaveChanges();
        }

        public void Insert(IEnumerable<IAffaireWorkflowConfigurationMail> list)
        {
            foreach (var c in list)
            {
                // Saving after each Add means rows added before a failing one stay stored. An
                // empty list saves nothing.
                Context.AffaireWorkflowConfigurationMails.Add(new Table_AffaireWorkflowConfigurationMail(c));
                Context.SaveChanges();
            }
        }

        /// <summary>
        ///     Returns LastSync
        /// </summary>
        /// <param name="conf"></param>
        /// <returns></returns>
        public DateTime? LastSyncByConfiguration(IAffaireWorkflowConfiguration conf)
        {
            var queryResult = Context.AffaireWorkflowConfigurationMails
                .Where(
                    _ => _.AffaireId == conf.AffaireId
                         && _.WorkflowEtapeId == conf.WorkflowEtapeId
                         && _.AffaireEtapeId == conf.AffaireEtapeId
                         && _.EtapeActionPossibleId == conf.EtapeActionPossibleId);

            // When no row matches, null is returned without calling Max. Otherwise the latest
            // LastSync among the matching rows is returned, which costs two queries.
            if (queryResult.Any())
            {
                return queryResult.Max(_ => _.LastSync);
            }

            return null;
        }
    }
}
