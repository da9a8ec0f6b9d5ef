/*
 * Persists marquage-piquetage file records through the EF Core context and removes their files on
 * disk through the file service. Every query and save runs inside the static lock shared by all
 * repositories, and each query is materialized before the lock is released. Records created
 * locally get negative ids from NextFreeLocalId, counting down from -1, while Add keeps the
 * incoming object's id. Temporary attachments are stored with status TempFile and are later listed
 * or deleted per marquage id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using belvaRix.Contracts.Interfaces;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Interfaces;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories.FileRepositories
{
    public class MarquagePiquetageFilesRepository : RepositoryBase
    {
        private readonly IFileService _fileService;

        public MarquagePiquetageFilesRepository(ApplicationDbContext context, IFileService fileService) : base(context)
        {
            _fileService = fileService;
        }

        /// <summary>
        /// Returns the tracked record with that id, or null; the setters below change it outside
        /// the lock and then save it under the lock.
        /// </summary>
        private Table_MarquagePiquetageFile OneRaw(int id)
        {
            lock (RepositoryLock)
                return Context.MarquagePiquetageFiles.FirstOrDefault(_ => _.Id == id);
        }

        public IReadOnlyList<IMarquagePiquetageFileLocal> AllByIdAffaire(int id)
        {
            // ToArray runs the query while the lock is still held, so no deferred query escapes
            // it.
            lock (RepositoryLock)
                return Context.MarquagePiquetageFiles.Where(_ => _.AffaireId == id).ToArray();
        }

        public IReadOnlyList<IMarquagePiquetageFileLocal> AllByIdMarquage(int id)
        {
            lock (RepositoryLock)
                return Context.MarquagePiquetageFiles.Where(_ => _.FkIdMarquagePiquetage == id).ToArray();
        }

        public IMarquagePiquetageFileLocal LocalPathSet(int id, string path)
        {
            var one = OneRaw(id);

            if (one == null)
                return null;

            // Only the tracked object changes here; Update and SaveChanges then persist it.
            one.LocalPath = path;

            lock (RepositoryLock)
            {
                Context.MarquagePiquetageFiles.Update(one);
                Context.SaveChanges();
                return one;
            }
        }

        public string LocalPathGet(int id)
        {
            var one = OneRaw(id);

            return one?.LocalPath;
        }

        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                // Removes the database records only; unlike DeleteByIdMarquage, no file on disk is
                // deleted.
                var res = Context.MarquagePiquetageFiles.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
                return res;
            }
        }

        public int DeleteByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                var res = Context.MarquagePiquetageFiles.RemoveRange(_ => _.AffaireId == id);
                Context.SaveChanges();
                return res;
            }
        }

        public int DeleteByIdMarquage(int id)
        {
            lock (RepositoryLock)
            {
                // Disk files are deleted only for records with a size above zero and a non-null
                // path, but every record of the marquage is removed afterwards.
                foreach (var entry in Context.MarquagePiquetageFiles.Where(_ => _.FkIdMarquagePiquetage == id && _.Size > 0 && _.LocalPath != null).ToList())
                    _fileService.DeleteFilePath(entry.LocalPath);
                var res = Context.MarquagePiquetageFiles.RemoveRange(_ => _.FkIdMarquagePiquetage == id);
                Context.SaveChanges();
                return res;
            }
        }

        public IMarquagePiquetageFileLocal Add<T>(T mpf) where T : IMarquagePiquetageFile
        {
            var newMpfl = new Table_MarquagePiquetageFile(mpf);
            lock (RepositoryLock)
            {
                // If a record with this id is already tracked, it is detached first, because EF
                // Core refuses to track two instances with the same key; Update then attaches the
                // new object as a modification.
                var existing = Context.MarquagePiquetageFiles.FirstOrDefault(_ => _.Id == mpf.Id);
                if (existing != null)
                {
                    Context.Entry(existing).State = EntityState.Detached;
                    Context.MarquagePiquetageFiles.Update(newMpfl);
                }
                else
                    Context.MarquagePiquetageFiles.Add(newMpfl);
                Context.SaveChanges();
                // Returns the new table object, not the previously stored one.
                return newMpfl;
            }
        }

        public void AddTempFiles(IMarquagePiquetage model, IEnumerable<IUploadPieceJointe> files)
        {
            // Null or empty input returns at once, without touching the database.
            if (files == null || !files.Any())
                return;

            // Example: if -3 is the lowest id, the files added below get -4, -5, -6.
            var id = NextFreeLocalId();
            lock (RepositoryLock)
            {
                // Files with a negative Id or a missing path are skipped, and id drops only when a
                // file is added, so the ids stay consecutive.
                foreach (var file in files)
                    if (file.Id >= 0 && _fileService.PathExists(file.Path))
                    {
                        var length = _fileService.FileLength(file.Path);
                        var newAffaireFile = new Table_MarquagePiquetageFile(model, file, id, length) {SyncStatus = SyncStatus.TempFile};

                        Context.MarquagePiquetageFiles.Add(newAffaireFile);
                        id--;
                    }

                Context.SaveChanges();
            }
        }

        public void MarkFilesToDelete(IMarquagePiquetage model)
        {
            if (model.PieceJointeToDelete?.Any() != true)
                return;

            lock (RepositoryLock)
                foreach (var fileId in model.PieceJointeToDelete)
                {
                    var file = Context.MarquagePiquetageFiles.FirstOrDefault(_ => _.Id == fileId);
                    if (file != null)
                    {
                        // Each listed record that is found gets Touch with AddedInDb and is saved
                        // on its own; unknown ids are ignored.
                        file.Touch(SyncStatus.AddedInDb);
                        Context.MarquagePiquetageFiles.Update(file);
                        Context.SaveChanges();
                    }
                }
        }

        public IEnumerable<IMarquagePiquetageFileLocal> GetTempFiles(int id)
        {
            lock (RepositoryLock)
                return Context.MarquagePiquetageFiles.Where(_ => _.FkIdMarquagePiquetage == id && _.SyncStatus == SyncStatus.TempFile).ToArray();
        }

        public void DeleteTempFiles(int id)
        {
            lock (RepositoryLock)
            {
                // The disk file of each temp record is deleted first, then all these records are
                // removed in one SaveChanges.
                var Entities = Context.MarquagePiquetageFiles.Where(_ => _.FkIdMarquagePiquetage == id && _.SyncStatus == SyncStatus.TempFile)
                                      .ToArray();
                foreach (var entry in
                    Entities)
                    _fileService.DeleteFilePath(entry.LocalPath);
                Context.MarquagePiquetageFiles.RemoveRange(Entities);
                Context.SaveChanges();
            }
        }

        public int NextFreeLocalId()
        {
            try
            {
                // Example: if the lowest id is -5, the result is -6. With no negative id, Min over
                // an empty set throws InvalidOperationException, which is caught to start at -1.
                lock (RepositoryLock)
                    return Context.MarquagePiquetageFiles.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
            }
            catch (InvalidOperationException )
            {
                return -1;
            }
        }

        public int SizeSet(int id, long size)
        {
            // Returns 0 for an unknown id; otherwise it returns the count of entries that
            // SaveChanges wrote.
            var one = OneRaw(id);

            if (one == null)
                return 0;

            one.Size = size;
            lock (RepositoryLock)
            {
                Context.MarquagePiquetageFiles.Update(one);
                return Context.SaveChanges();
            }
        }

        public long SizeGet(int id)
        {
            var one = OneRaw(id);

            // An unknown id and a zero-sized record both give 0.
            return one?.Size ?? 0;
        }

        public long TotalForAffaire(int id)
        {
            try
            {
                // Only records with a non-empty local path count; any exception is swallowed, and
                // 0 is returned.
                lock (RepositoryLock)
                    return Context.MarquagePiquetageFiles.Where(x => x.LocalPath != null && x.LocalPath != "" && x.AffaireId == id)
                                  .Sum(x => x.Size);
            }
            catch (Exception )
            {
            }

            return 0;
        }

        public IReadOnlyList<IMarquagePiquetageFileLocal> AllDownloaded(int id)
        {
            // Uses the same filter that TotalForAffaire sums over: the affaire's records with a
            // non-empty local path.
            lock (RepositoryLock)
                return Context.MarquagePiquetageFiles.Where(_ => _.AffaireId == id && _.LocalPath != null && _.LocalPath != "").ToArray();
        }
    }
}
