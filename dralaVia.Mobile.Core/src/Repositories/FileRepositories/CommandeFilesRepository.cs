/*
 * Tracks the download state of commande files for each affaire. A row is fetched by Id, its Size
 * or LocalPath is updated and saved under the shared RepositoryLock, and the totals and lists
 * cover only rows with a non-empty LocalPath.
 */
using System;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories.FileRepositories
{
    public class CommandeFilesRepository : RepositoryBase
    {
        public CommandeFilesRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Public lookup by Id that returns the raw row, or null when absent; the setters and
        /// LocalPathGet build on it.
        /// </summary>
        public Table_CommandeFile OneRaw(int id)
        {
            lock (RepositoryLock)
            {
                return Context.CommandeFiles.FirstOrDefault(_ => _.Id == id);
            }
        }

        /// <summary>
        /// Returns the number of rows saved, which is 0 when no row has this Id.
        /// </summary>
        public int SizeSet(int id, long size)
        {
            var cf = OneRaw(id);
            if (cf == null)
            {
                return 0;
            }
            cf.Size = size;
            lock (RepositoryLock)
            {
                Context.CommandeFiles.Update(cf);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Set local path for a piece se fichier or piece jointe
        /// </summary>
        public IAffaireFileLocal LocalPathSet(int id, string path)
        {
            // Returns the updated row through its IAffaireFileLocal interface, or null for an
            // unknown Id.
            var cf = OneRaw(id);
            if (cf == null)
            {
                return null;
            }
            cf.LocalPath = path;
            lock (RepositoryLock)
            {
                Context.CommandeFiles.Update(cf);
                Context.SaveChanges();
                return cf;
            }
        }

        public string LocalPathGet(int id)
        {
            return OneRaw(id)?.LocalPath;
        }

        /// <summary>
        /// Total size for just donwloaded file of one affaire
        /// </summary>
        /// <param name="id">AffaireId</param>
        public long TotalForAffaire(int id)
        {
            // Any exception from the sum query is swallowed, and the method then returns 0.
            try
            {
                lock (RepositoryLock)
                {
                    return Context.CommandeFiles.Where(x => x.LocalPath != null && x.LocalPath != "" && x.AffaireId == id).Sum(x => x.Size);
                }
            }
            catch (Exception)
            {
                // ignored
            }
            return 0;
        }
        
        /// <summary>
        /// Get all downloaded pj/osr for one affaire
        /// </summary>
        /// <param name="id">AffaireId</param>
        public Table_CommandeFile[] AllDownloaded(int id)
        {
            // ToArray runs the query inside the lock and hands the caller a finished array.
            lock (RepositoryLock)
            {
                return Context.CommandeFiles.Where(_ => _.AffaireId == id && _.LocalPath != null && _.LocalPath != "").ToArray();
            }
        }
    }
}
