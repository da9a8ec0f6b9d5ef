/*
 * Stores and reads site inspections (ControlesChantiers rows) and their answers
 * (ControlesChantiersReponses rows linked by FkIdControle) in the local EF Core context, with
 * database work done under RepositoryLock. Reads return either "partial" objects built from the
 * inspection row alone, or full objects assembled by BuildOneControleChantier, which loads the
 * answers and drops inspections that have none. Writes call DeleteById first and then re-add the
 * inspection and its answers, so an update is a delete followed by an insert. Records that exist
 * only on the device carry negative ids, handed out downward from the current minimum by the
 * NextFree helpers.
 */
using belvaRix.Contracts.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories
{
    public class ControleChantierRepository : RepositoryBase
    {
        public ControleChantierRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Answers are not queried here, so inspections without answers are still returned.
        /// </summary>
        public IReadOnlyList<IControleChantierControle> AllPartialsByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                // The first ToArray runs the query, so the conversion to ControleChantierControle
                // happens in memory on loaded rows.
                return Context.ControlesChantiers.Where(_ => _.FkIdAffaire == id).ToArray().Select(x => new ControleChantierControle(x)).ToArray();
            }
        }

        public IReadOnlyList<IControleChantierControle> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                // Unlike the partial variant, each row triggers an answer query, and inspections
                // with zero answers come back as null and are filtered out.
                return Context.ControlesChantiers.Where(_ => _.FkIdAffaire == id).ToArray().Select(BuildOneControleChantier).Where(b => b != null).ToArray();
            }
        }

        public IReadOnlyList<IControleChantierControle> AllByUserId(string userId)
        {
            lock (RepositoryLock)
            {
                return Context.ControlesChantiers.Where(_ => _.AuthorId == userId).ToArray().Select(BuildOneControleChantier).Where(b => b != null).ToArray();
            }
        }

        public IReadOnlyList<IControleChantierControle> ToDo(string userId)
        {
            lock (RepositoryLock)
            {
                // A user's to-do list is their own drafts (Brouillon) plus inspections awaiting
                // completion (ControleARealiser) assigned to them through FkIdControleur; another
                // author's draft assigned to them is not included.
                return Context.ControlesChantiers.Where(_ => (_.AuthorId == userId && _.Status == (int)TypeStatusControle.Brouillon) || (_.Status == (int)TypeStatusControle.ControleARealiser && _.FkIdControleur == userId)).ToArray().Select(BuildOneControleChantier).Where(b => b != null).ToArray();
            }
        }

        public IReadOnlyList<IControleChantierControle> AllPartialsByUserId(string userId)
        {
            lock (RepositoryLock)
            {
                // The cast to the interface makes the compiler pick the interface constructor
                // overload rather than the row overload used in AllPartialsByIdAffaire.
                return Context.ControlesChantiers.Where(_ => _.AuthorId == userId).ToArray().Select(x => new ControleChantierControle((IControleChantierControle)x)).ToArray();
            }
        }

        /// <summary>
        /// Pending inspections that have no answers are left out, since the full builder returns
        /// null for them.
        /// </summary>
        public IEnumerable<IControleChantierControle> AllPending()
        {
            lock (RepositoryLock)
            {
                // Pending means anything not yet fully synchronised: Pending or UpdatedPending.
                return Context.ControlesChantiers.Where(_ => _.SyncStatus == SyncStatus.Pending || _.SyncStatus == SyncStatus.UpdatedPending).ToArray().Select(BuildOneControleChantier).Where(b => b != null).ToArray();
            }
        }

        /// <summary>
        /// Null comes back both when no row has this id and when the row exists but has no answers.
        /// </summary>
        public IControleChantierControle OneById(int id)
        {
            lock (RepositoryLock)
            {
                var data = Context.ControlesChantiers.FirstOrDefault(_ => _.Id == id);

                if (data == null)
                {
                    return null;
                }

                return BuildOneControleChantier(data);
            }
        }

        public IControleChantierControle OnePartialById(int id)
        {
            lock (RepositoryLock)
            {
                var data = Context.ControlesChantiers.FirstOrDefault(_ => _.Id == id);

                if (data == null)
                {
                    return null;
                }

                return new ControleChantierControle(data);
            }
        }

        /// <summary>
        /// A positive id is treated as a server record whose answers keep their ids; a zero or
        /// negative id is treated as local, and answers with id 0 receive new negative ids.
        /// </summary>
        public ControleChantierControle FullForceInsertOrUpdate(IControleChantierControle cct)
        {
            if (cct == null)
            {
                throw new ArgumentNullException(nameof(cct));
            }

            if (cct.Items == null)
            {
                throw new ArgumentNullException(nameof(cct.Items));
            }

            // Deleting and saving first lets the inspection and answers be re-added with the same
            // keys without clashing with tracked rows.
            DeleteById(cct.Id);

            // Every answer is re-pointed to cct.Id, whatever parent it referenced before.
            var childs = cct.Items.Select(b => new Table_ControleChantierReponse(b) { FkIdControle = cct.Id }).ToArray();

            var ccont = new ControleChantierControle(cct);

            lock (RepositoryLock)
            {
                Context.ControlesChantiers.Add(new Table_ControleChantier(ccont));

                var listParentAndChilds = new List<ControleChantierReponse>();

                if (cct.Id > 0)
                {
                    // serveur
                    Context.ControlesChantiersReponses.AddRange(childs);
                    Context.SaveChanges();

                    listParentAndChilds.AddRange(childs.Select(ControleChantierReponse.FromContract));
                }
                else
                {
                    // local
                    var newFreeChildId = NextFreeReponseLocalOnlyId();
                    // The free id is read once before the loop and decremented locally, because
                    // unsaved additions are not visible to the Min query; if the lowest stored
                    // negative answer id is -5, the new answers get -6, -7 and so on.
                    foreach (var rep in childs)
                    {
                        // Answers with id 0 get a fresh local id; every answer is inserted again,
                        // since DeleteById removed them.
                        if (rep.Id == 0)
                        {
                            // Answers that already have a non-zero id, negative or positive, keep
                            // it.
                            rep.Id = newFreeChildId--;
                        }
                        Context.ControlesChantiersReponses.AddRange(new Table_ControleChantierReponse[] { rep });
                        listParentAndChilds.Add(new ControleChantierReponse(rep));
                    }
                }

                // Items are rebuilt from the stored rows so the caller sees the ids that were
                // assigned.
                ccont.Items.Clear();
                ccont.Items.AddRange(listParentAndChilds);

                Context.SaveChanges();

                return ccont;
            }
        }

        /// <summary>
        /// Behaves like the local branch of FullForceInsertOrUpdate for every id, except that
        /// negative answer ids are renumbered too.
        /// </summary>
        public ControleChantierControle FullInsertOrUpdatePending(IControleChantierControle cct)
        {
            if (cct.Items == null)
            {
                throw new ArgumentNullException(nameof(cct.Items));
            }

            DeleteById(cct.Id);

            var childs = cct.Items.Select(b => new Table_ControleChantierReponse(b) { FkIdControle = cct.Id }).ToArray();

            var ccont = new ControleChantierControle(cct);

            lock (RepositoryLock)
            {
                Context.ControlesChantiers.Add(new Table_ControleChantier(ccont));

                var listParentAndChilds = new List<ControleChantierReponse>();
                var newFreeChildId = NextFreeReponseLocalOnlyId();

                foreach (var rep in childs)
                {
                    // DeleteById has already removed this inspection's answers, so the numbering
                    // continues below other inspections' answers; with -4 as the lowest remaining
                    // id, answers with ids -3 and 0 become -5 and -6.
                    if (rep.Id <= 0)
                    {
                        rep.Id = newFreeChildId--;
                    }
                    Context.ControlesChantiersReponses.Add(rep);
                    listParentAndChilds.Add(new ControleChantierReponse(rep));
                }

                ccont.Items.Clear();
                ccont.Items.AddRange(listParentAndChilds);

                Context.SaveChanges();

                return ccont;
            }
        }

        /// <summary>
        /// Only the inspection row is stored; its answers are deleted by DeleteById and are not
        /// added again.
        /// </summary>
        public ControleChantierControle FullForceInsertOrUpdatePartial(IControleChantierControle cct)
        {
            if (cct == null)
            {
                throw new ArgumentNullException(nameof(cct));
            }

            if (cct.Items == null)
            {
                throw new ArgumentNullException(nameof(cct.Items));
            }

            DeleteById(cct.Id);
            
            var ccont = new ControleChantierControle(cct);

            lock (RepositoryLock)
            {
                Context.ControlesChantiers.Add(new Table_ControleChantier(ccont));

                Context.SaveChanges();

                return ccont;
            }
        }

        public void DeleteByIdAffaire(int id)
        {
            Table_ControleChantier[] ccl;
            // The ids are copied under the lock and each one is then deleted through DeleteById,
            // which takes the lock itself and saves after each inspection.
            lock (RepositoryLock)
            {
                // Only server-known (positive id) inspections whose SyncStatus is None (server copies) are
                // removed, so offline or pending records for the project survive.
                ccl = Context.ControlesChantiers.
                    Where(_ => _.FkIdAffaire == id && _.Id > 0 && _.SyncStatus == SyncStatus.None).
                    ToArray();
            }
            foreach (var cc in ccl)
            {
                DeleteById(cc.Id);
            }
        }

        /// <summary>
        /// Removes the inspection with this id and all answers pointing to it, and returns the sum
        /// of the two counts reported by RemoveRange.
        /// </summary>
        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                var cnt = Context.ControlesChantiers.RemoveRange(_ => _.Id == id);
                cnt += Context.ControlesChantiersReponses.RemoveRange(_ => _.FkIdControle == id);

                Context.SaveChanges();

                return cnt;
            }
        }

        /// <summary>
        /// Takes no lock of its own and relies on callers already holding RepositoryLock.
        /// </summary>
        private ControleChantierControle BuildOneControleChantier(Table_ControleChantier cct)
        {
            var childs = Context.ControlesChantiersReponses.Where(_ => _.FkIdControle == cct.Id).ToArray();
            if (!childs.Any())
            {
                return null;
            }

            var ccont = new ControleChantierControle(cct);
            foreach (var rep in childs)
            {
                var crep = new ControleChantierReponse(rep);
                ccont.Items.Add(crep);
            }

            return ccont;
        }

        /// <summary>
        /// Only negative ids count, so with local ids -1 and -4 this returns -5; with none, Min
        /// throws InvalidOperationException and the result is -1.
        /// </summary>
        public int NextFreeLocalOnlyId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.ControlesChantiers.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
                // Sequence contains no elements
                // Fall through
            }
            return -1;
        }

        /// <summary>
        /// Same scheme as NextFreeLocalOnlyId but over answer ids and without locking, because its
        /// callers already hold RepositoryLock.
        /// </summary>
        private int NextFreeReponseLocalOnlyId()
        {
            try
            {
                return Context.ControlesChantiersReponses.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
            }
            catch (InvalidOperationException)
            {
                // Sequence contains no elements
                // Fall through
            }
            return -1;
        }
    }
}
