/*
 * Keeps the AffaireEtapes rows of the application database, taking RepositoryLock around each
 * context access. Reads return AffaireEtape copies built from the stored rows. FullInsertUpdate
 * saves an etape by deleting any row with the same id and adding a new row tied to the given
 * affaire id, and DeleteByIdAffaire clears every etape of one affaire.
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
    public class AffaireEtapesRepository : RepositoryBase
    {
        public AffaireEtapesRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        public IReadOnlyList<IAffaireEtape> All()
        {
            lock (RepositoryLock)
            {
                // Rows are loaded before BuildEtape copies them, so callers receive copies rather
                // than the stored row objects.
                return Context.AffaireEtapes.ToArray().Select(BuildEtape).ToArray();
            }
        }

        public IReadOnlyList<IAffaireEtape> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AffaireEtapes.Where(_ => _.FkIdAffaire == id).ToArray().Select(BuildEtape).ToArray();
            }
        }

        public IAffaireEtape OneById(int id)
        {
            lock (RepositoryLock)
            {
                var e = Context.AffaireEtapes.FirstOrDefault(_ => _.Id == id);
                return e == null ? null : BuildEtape(e);
            }
        }

        public T FullInsertUpdate<T>(T ae, int fkIdAffaire) where T : IAffaireEtape
        {
            // Deleting first makes this an insert when no row has the id and a whole-row
            // replacement otherwise.
            DeleteById(ae.Id);

            lock (RepositoryLock)
            {
                // The fkIdAffaire argument is set after the row constructor runs, so it overrides
                // whatever affaire link the etape itself carries.
                Context.AffaireEtapes.Add(new Table_AffaireEtape(ae) { FkIdAffaire = fkIdAffaire });
                Context.SaveChanges();
                // Returns the caller's object unchanged rather than a copy.
                return ae;
            }
        }

        public void DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                Context.AffaireEtapes.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
            }
        }

        public void DeleteByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                Context.AffaireEtapes.RemoveRange(_ => _.FkIdAffaire == id);
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Table rows are passed here too, so every read hands out a separate AffaireEtape.
        /// </summary>
        IAffaireEtape BuildEtape(IAffaireEtape ae) => new AffaireEtape(ae);
    }
}
