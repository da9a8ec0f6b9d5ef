/*
 * Stores inspection checklists and their question rows in the EF context, and on reads rebuilds
 * each checklist with its questions attached. Each method does its context work under
 * RepositoryLock. Saving replaces a checklist by deleting its rows first and then inserting the
 * new checklist and question rows.
 */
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
    public class GammeControleRepository : RepositoryBase
    {
        public GammeControleRepository(ApplicationDbContext dbContext)
            : base(dbContext)
        {
        }

        /// <summary>
        /// A checklist with no stored questions is left out, because BuildGammeControle returns
        /// null for it.
        /// </summary>
        public IReadOnlyList<IGammeControle> All()
        {
            lock (RepositoryLock)
                return (from x in Context.GammesControles.ToArray()
                    select BuildGammeControle(x))
                    .Where(_ => _ != null)
                    .ToArray();
        }

        public IGammeControle OneById(int id)
        {
            lock (RepositoryLock)
            {
                var first = Context.GammesControles.FirstOrDefault(_ => _.Id == id);
                // Returns null both when the id is unknown and when the checklist has no stored
                // questions.
                return first == null ? null : BuildGammeControle(first);
            }
        }

        public void Clear()
        {
            lock (RepositoryLock)
            {
                Context.DeleteAllAndCommit<Table_GammeControle>();
                Context.DeleteAllAndCommit<Table_GammeControleQuestion>();
            }
        }

        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                // The count adds question rows and checklist rows, so a checklist with 3 questions
                // returns 4.
                var res = Context.GammesControlesQuestions.RemoveRange(_ => _.FkIdGamme == id)
                          + Context.GammesControles.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
                return res;
            }
        }

        public T FullInsertUpdate<T>(T gc)
            where T : IGammeControle
        {
            // Deleting first lets an insert of an existing id act as a full replacement, with old
            // questions removed.
            DeleteById(gc.Id);

            // Each question row is tied to the checklist through FkIdGamme set to gc.Id.
            var table_GammeControleQuestions =
                gc.Questions?.Select(b => new Table_GammeControleQuestion(b) {FkIdGamme = gc.Id})
                    .ToArray();

            // With null Questions the old rows stay deleted and nothing is inserted. An empty list
            // is still inserted, but reads then return null for it.
            if (table_GammeControleQuestions == null)
                return gc;

            lock (RepositoryLock)
            {
                Context.GammesControles.Add(new Table_GammeControle(gc));
                Context.GammesControlesQuestions.AddRange(table_GammeControleQuestions);
                Context.SaveChanges();
            }

            return gc;
        }

        private IGammeControle BuildGammeControle(IGammeControle g)
        {
            var questions = Context.GammesControlesQuestions
                .Where(_ => _.FkIdGamme == g.Id)
                .ToArray()
                .Select(b => new GammeControleQuestion(b)).ToArray();

            // Returning null here is what makes All skip question-less checklists and OneById
            // return null.
            if (questions.Length == 0)
                return null;

            var ret = new GammeControle(g);
            ret.Questions.AddRange(questions);

            return ret;
        }
    }
}
