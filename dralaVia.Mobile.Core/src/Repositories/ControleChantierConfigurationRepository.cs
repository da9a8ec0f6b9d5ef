/*
 * Stores the ControleChantier configurations of an affaire and reads them back, replacing the
 * whole set on each write. FullInsertOrUpdate deletes all rows of the affaire and then adds the
 * given list under RepositoryLock with a single SaveChanges. The delete runs as a separate locked
 * step with its own save.
 */
namespace dralaVia.Mobile.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using belvaRix.Contracts.Interfaces;
    using belvaRix.Contracts.Model;

    using dralaVia.EfCore;
    using dralaVia.Mobile.Core.Database.Tables;
    using dralaVia.Mobile.Core.Extensions;
    using dralaVia.Mobile.Core.Repositories.Base;

    public class ControleChantierConfigurationRepository : RepositoryBase
    {
        public ControleChantierConfigurationRepository(ApplicationDbContext dbContext)
            : base(dbContext)
        {
        }

        public IReadOnlyList<IControleChantierConfiguration> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                // ToArray ends the query inside the lock, and each row is then wrapped in a
                // ControleChantierConfiguration.
                return Context.ControleChantierConfiguration.Where(_ => _.FkIdAffaire == id).ToArray().Select(
                    b => new ControleChantierConfiguration(b)).ToArray();
            }
        }

        public int DeleteByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                var removed = Context.ControleChantierConfiguration.RemoveRange(_ => _.FkIdAffaire == id);
                Context.SaveChanges();
                return removed;
            }
        }

        public IEnumerable<T> FullInsertOrUpdate<T>(int id, IEnumerable<T> list)
            where T : IControleChantierConfiguration
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            // The delete is saved before the inserts, so if adding fails the affaire keeps no
            // rows. An empty list just clears it.
            DeleteByIdAffaire(id);

            // A list that is already an array is reused rather than copied, and that same array is
            // returned.
            T[] all = list as T[] ?? list.ToArray();

            lock (RepositoryLock)
            {
                foreach (var c in all)
                {
                    // FkIdAffaire is set to id whatever the item held.
                    Context.ControleChantierConfiguration.Add(
                        new Table_ControleChantierConfiguration(c) { FkIdAffaire = id });
                }

                Context.SaveChanges();
            }

            return all;
        }
    }
}
