/*
 * Stores the contact mail resolver results of an affaire and reads them back, replacing the whole
 * set on each write. FullInsertOrUpdate deletes every row of the affaire and then adds the given
 * list. Reads and writes run under RepositoryLock, but the delete and the inserts are two separate
 * locked steps, each with its own SaveChanges.
 */
namespace dralaVia.Mobile.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using belvaRix.Contracts.Api;
    using belvaRix.Contracts.Interfaces;
    using belvaRix.Contracts.Model;

    using dralaVia.EfCore;
    using dralaVia.Mobile.Core.Database.Tables;
    using dralaVia.Mobile.Core.Extensions;
    using dralaVia.Mobile.Core.Repositories.Base;

    public class ContactConfigurationRepository : RepositoryBase
    {
        public ContactConfigurationRepository(ApplicationDbContext dbContext)
            : base(dbContext)
        {
        }

        public IReadOnlyList<IPrestationMailResolverResult> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                // ToArray ends the database query before Select, so each row is wrapped in memory,
                // with ForTypeString filled from the stored TypeString.
                return Context.ContactConfigurations.Where(_ => _.FkIdAffaire == id).ToArray().Select(
                    b =>
                        {
                            var mr = new PrestationMailResolverResult(b)
                                         {
                                             ForTypeString = b.TypeString
                                         };
                            return mr;
                        }).ToArray();
            }
        }

        public int DeleteByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                var removed = Context.ContactConfigurations.RemoveRange(_ => _.FkIdAffaire == id);
                Context.SaveChanges();
                return removed;
            }
        }

        public IEnumerable<T> FullInsertOrUpdate<T>(int id, IEnumerable<T> list)
            where T : IPrestationMailResolverResult
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            // The delete is already saved when adding starts, so a failure afterwards leaves the
            // affaire with no rows. An empty list just clears the affaire.
            DeleteByIdAffaire(id);

            // A list that is already an array is reused rather than copied, and that same array is
            // returned.
            var all = list as T[] ?? list.ToArray();

            lock (RepositoryLock)
            {
                foreach (var c in all)
                {
                    // FkIdAffaire is forced to id whatever the item holds. The type string is
                    // stored so that AllByIdAffaire can restore ForTypeString.
                    Context.ContactConfigurations.Add(
                        new Table_ContactConfiguration(c) { FkIdAffaire = id, TypeString = c.ForTypeString() });
                }

                Context.SaveChanges();
            }

            return all;
        }
    }
}
