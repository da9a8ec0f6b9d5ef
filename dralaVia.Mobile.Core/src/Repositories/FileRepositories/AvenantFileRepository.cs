/*
 * Treats AffaireCommandHistoDetail rows as files, recording each one's local path and size. Reads
 * and saves hold RepositoryLock. The setters fetch the row with OneRaw, change it, and save it
 * under a second lock. A row counts as downloaded when its LocalPath is neither null nor empty.
 */
using belvaRix.Contracts.Api;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Repositories.Base;
using System;
using System.Linq;

namespace dralaVia.Mobile.Core.Repositories.FileRepositories
{
    public class AvenantFileRepository : RepositoryBase
    {
        public AvenantFileRepository(ApplicationDbContext dbContext) : base(dbContext) { }

        /// <summary>
        /// Public, unlike in the other file repositories; returns null for an unknown id.
        /// </summary>
        public Table_AffaireCommandHistoDetail OneRaw(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AffaireCommandHistoDetail.FirstOrDefault(_ => _.Id == id);
            }
        }

        public int SizeSet(int id, long size)
        {
            var aeF = OneRaw(id);

            // Missing row: returns 0 and saves nothing.
            if (aeF == null)
                return 0;

            aeF.Size = size;

            lock (RepositoryLock)
            {
                Context.AffaireCommandHistoDetail.Update(aeF);
                // Returns the number of entries that SaveChanges wrote.
                return Context.SaveChanges();
            }
        }

        public IApiAffaireCommandHistoDetail LocalPathSet(int id, string path)
        {
            var aeF = OneRaw(id);

            // Unknown id returns null.
            if (aeF == null)
                return null;

            aeF.LocalPath = path;

            lock (RepositoryLock)
            {
                Context.AffaireCommandHistoDetail.Update(aeF);
                Context.SaveChanges();

                return aeF;
            }
        }

        public string LocalPathGet(int id)
        {
            return OneRaw(id)?.LocalPath;
        }

        public long TotalForAffaire(int id)
        {
            try
            {
                lock (RepositoryLock)
                {
                    // Sums the sizes of downloaded rows of one affaire: sizes 40 and 60 with paths
                    // give 100.
                    return Context.AffaireCommandHistoDetail.Where(x =>
                               x.LocalPath != null
                            && x.LocalPath != ""
                            && x.AffaireId == id)
                        .Sum(x => x.Size);
                }

            }
            catch (Exception)
            { }
            // Any exception from the query gives 0.
            return 0;
        }
        
        public Table_AffaireCommandHistoDetail[] AllDownloaded(int id)
        {
            lock (RepositoryLock)
            {
                // Filters by affaire and by a non-empty LocalPath, and returns concrete rows
                // rather than an interface list.
                return Context.AffaireCommandHistoDetail.Where(_ => _.AffaireId == id && _.LocalPath != null && _.LocalPath != "").ToArray();
            }
        }
    }
}
