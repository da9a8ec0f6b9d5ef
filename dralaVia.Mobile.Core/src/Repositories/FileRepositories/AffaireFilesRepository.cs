/*
 * Keeps the local records of affaire files in the database context and tracks each file's local
 * path and size. Every query and save runs inside RepositoryLock, so calls from different threads
 * are serialized. The setters first fetch the row through OneRaw, change the field, then update
 * and save it under a second lock. A file counts as downloaded when its LocalPath is neither null
 * nor empty, and that rule drives the filtered lists and the per-affaire total.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace dralaVia.Mobile.Core.Repositories.FileRepositories
{
    public class AffaireFilesRepository : RepositoryBase
    {
        public AffaireFilesRepository(ApplicationDbContext dbContext) : base(dbContext) { }

        /// <summary>
        /// Returns the concrete table row, not the interface, so the setters can assign LocalPath
        /// and Size; null when no row has that id.
        /// </summary>
        private Table_AffaireFile OneRaw(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AffaireFiles.FirstOrDefault(_ => _.Id == id);
            }
        }

        public IReadOnlyList<IAffaireFileLocal> All()
        {
            lock (RepositoryLock)
            {
                // ToArray runs the query while the lock is still held; a deferred query would run
                // after the lock is released.
                return Context.AffaireFiles.ToArray();
            }
        }

        public IReadOnlyList<IAffaireFileLocal> AllDownloaded()
        {
            lock (RepositoryLock)
            {
                return Context.AffaireFiles.Where(_ => _.LocalPath != null && _.LocalPath != "").ToArray();
            }
        }

        public IReadOnlyList<IAffaireFileLocal> AllDownloadedInvalidSize()
        {
            lock (RepositoryLock)
            {
                // Downloaded rows whose Size is still 0, for example a file saved before its size
                // was recorded.
                return Context.AffaireFiles.Where(_ => _.LocalPath != null && _.LocalPath != "" && _.Size == 0).ToArray();
            }
        }
        public IReadOnlyList<IAffaireFileLocal> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AffaireFiles.Where(_ => _.AffaireId == id).ToArray();
            }
        }

        public IAffaireFileLocal OneById(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AffaireFiles.FirstOrDefault(_ => _.Id == id);
            }
        }

        public IAffaireFileLocal Add<T>(T ae) where T : IAffaireFile
        {
            // The table row is built from the incoming file outside the lock; only the insert and
            // save are serialized.
            var aeF = new Table_AffaireFile(ae);

            lock (RepositoryLock)
            {
                Context.AffaireFiles.Add(aeF);
                Context.SaveChanges();
                return aeF;
            }
        }

        public IAffaireFileLocal LocalPathSet(int id, string path)
        {
            // The lock is released between this read and the save below.
            var aeF = OneRaw(id);

            // An unknown id returns null and writes nothing.
            if (aeF == null)
                return null;

            aeF.LocalPath = path;

            lock (RepositoryLock)
            {
                Context.AffaireFiles.Update(aeF);
                Context.SaveChanges();
                return aeF;
            }
        }

        public string LocalPathGet(int id)
        {
            return OneRaw(id)?.LocalPath;
        }

        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                // The value from RemoveRange is returned as is, once SaveChanges has committed the
                // removal.
                var c = Context.AffaireFiles.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
                return c;
            }
        }

        public int DeleteByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                var c = Context.AffaireFiles.RemoveRange(_ => _.AffaireId == id);
                Context.SaveChanges();
                return c;
            }
        }

        public int SizeSet(int id, long size)
        {
            var aeF = OneRaw(id);

            // No row means 0, the same result as a save that wrote nothing.
            if (aeF == null)
                return 0;

            aeF.Size = size;

            lock (RepositoryLock)
            {
                Context.AffaireFiles.Update(aeF);
                // Returns the EF Core SaveChanges count of written entries.
                return Context.SaveChanges();
            }
        }

        public long SizeGet(int id)
        {
            // A missing row reads as size 0.
            return OneRaw(id)?.Size ?? 0;
        }



        public long TotalForAffaire(int id)
        {
            try
            {
                lock (RepositoryLock)
                {
                    // Only downloaded files count: sizes 100 and 250 with paths, plus one with an
                    // empty path, give 350.
                    return Context.AffaireFiles.Where(x =>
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
    }
}
