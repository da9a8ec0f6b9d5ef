/*
 * Reads and writes rows of the AttestationsAchevementTravaux set in the application database,
 * holding RepositoryLock around every context access. Reads copy rows into
 * AttestationAchevementTravaux objects before returning them. Records made only on the device get
 * negative ids from NextFreeLocalOnlyId. ForceInsertOrUpdate replaces a record by deleting any row
 * with its id and adding a fresh one, while LastFilesSync is read through the context and written
 * with a direct SQL update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.AAT;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories
{
    public class AatRepository : RepositoryBase
    {
        public AatRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        public IReadOnlyList<IAttestationAchevementTravaux> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                // The first ToArray loads the matching rows so the builder runs on in-memory rows;
                // the result is empty, not null, when the affaire has none.
                return Context.AttestationsAchevementTravaux.Where(_ => _.FkIdAffaire == id).ToArray().Select(BuildOneAttestationAchevementTravaux).ToArray();
            }
        }

        AttestationAchevementTravaux BuildOneAttestationAchevementTravaux(Table_AttestationAchevementTravaux aat) =>
            new AttestationAchevementTravaux(aat);

        /// <summary>
        /// Local-only ids count down below zero: with existing ids -1 and -3 the minimum is -3 and
        /// this returns -4.
        /// </summary>
        public int NextFreeLocalOnlyId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.AttestationsAchevementTravaux.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
                // No negative id exists yet, so Min on the empty set threw; -1 starts the
                // sequence.
                return -1;
            }
        }

        public void DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                Context.AttestationsAchevementTravaux.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
            }
        }

        public IAttestationAchevementTravaux OneById(int id)
        {
            lock (RepositoryLock)
            {
                var single = Context.AttestationsAchevementTravaux.FirstOrDefault(_ => _.Id == id);
                return single == null ? null : BuildOneAttestationAchevementTravaux(single);
            }
        }
        

        public AttestationAchevementTravaux ForceInsertOrUpdate(IAttestationAchevementTravaux aat)
        {
            if (aat == null)
            {
                throw new ArgumentNullException(nameof(aat));
            }
            
            // Deleting first means an existing row is replaced whole and a missing one is simply
            // inserted.
            DeleteById(aat.Id);

            // The returned value is this copy, not the argument, and the stored row is built from
            // it.
            var x = new AttestationAchevementTravaux(aat);
            lock (RepositoryLock)
            {
                Context.AttestationsAchevementTravaux.Add(new Table_AttestationAchevementTravaux(x));
                Context.SaveChanges();
            }
            
            return x;
        }

        public DateTime? LastFilesSyncGet(int id)
        {
            DateTime? value;
            lock (RepositoryLock)
            {
                var aat = Context.AttestationsAchevementTravaux.FirstOrDefault(_ => _.Id == id);
                // Null both when no row has the id and when the row has no sync time stored.
                value = aat?.LastFilesSync;
            }

            return value;
        }

        public int LastFilesSyncSet(int id, DateTime? dt)
        {
            lock (RepositoryLock)
            {
                // The placeholders are positional, so the argument order dt then id must match SET
                // before WHERE.
                return Context.Execute("UPDATE AttestationAchevementTravaux SET LastFilesSync = ? WHERE Id = ?", dt, id);
            }
        }
    }
}
