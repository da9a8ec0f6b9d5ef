/*
 * Stores the local records of the files attached to an attestation of completed works, which are
 * found by affaire or by the AAT foreign key FkIdAAT. Each read and each save holds
 * RepositoryLock, and each list is built with ToArray inside the lock. LocalPathSet and SizeSet
 * fetch the raw row with OneRaw, change it, then update and save it under a second lock. Deletions
 * can target a single id, every file of an affaire, or every file of one AAT.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;
using System.Collections.Generic;
using System.Linq;

namespace dralaVia.Mobile.Core.Repositories.FileRepositories
{
    public class AttestationAchevementTravauxFilesRepository : RepositoryBase
    {
        public AttestationAchevementTravauxFilesRepository(ApplicationDbContext context) : base(context) { }

        /// <summary>
        /// Concrete row for the setters; null when the id is absent.
        /// </summary>
        private Table_AttestationAchevementTravauxFile OneRaw(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AttestationAchevementTravauxFiles.FirstOrDefault(_ => _.Id == id);
            }
        }


        /// <summary>
        /// This list is typed as IAttestationAchevementTravauxFile, while AllByIdAat returns the
        /// Local interface.
        /// </summary>
        public IReadOnlyList<IAttestationAchevementTravauxFile> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AttestationAchevementTravauxFiles.Where(_ => _.AffaireId == id).ToArray();
            }
        }

        public IReadOnlyList<IAttestationAchevementTravauxFileLocal> AllByIdAat(int id)
        {
            lock (RepositoryLock)
            {
                // Filters on FkIdAAT, so only files of that one AAT are returned, whatever their
                // affaire.
                return Context.AttestationAchevementTravauxFiles.Where(_ => _.FkIdAAT == id).ToArray();
            }
        }


        public IAttestationAchevementTravauxFileLocal LocalPathSet(int id, string path)
        {
            var aeF = OneRaw(id);

            // Unknown id: returns null without saving.
            if (aeF == null)
                return null;

            aeF.LocalPath = path;

            // The row from OneRaw is updated and saved here, after the earlier lock has been
            // released.
            lock (RepositoryLock)
            {
                Context.AttestationAchevementTravauxFiles.Update(aeF);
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
                // Returns what RemoveRange reports, after the removal is saved.
                var c = Context.AttestationAchevementTravauxFiles.RemoveRange(_ => _.Id == id);
                Context.SaveChanges();
                return c;
            }
        }

        public int DeleteByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                var c = Context.AttestationAchevementTravauxFiles.RemoveRange(_ => _.AffaireId == id);
                Context.SaveChanges();
                return c;
            }
        }

        public int DeleteByIdAat(int id)
        {
            lock (RepositoryLock)
            {
                // Removes every file tied to that AAT in one save.
                var c = Context.AttestationAchevementTravauxFiles.RemoveRange(_ => _.FkIdAAT == id);
                Context.SaveChanges();
                return c;
            }
        }



        public IAttestationAchevementTravauxFileLocal Add<T>(T aatF) where T : IAttestationAchevementTravauxFile
        {
            // The incoming file is wrapped in a new table row before the lock is taken.
            var aeF = new Table_AttestationAchevementTravauxFile(aatF);

            lock (RepositoryLock)
            {
                Context.AttestationAchevementTravauxFiles.Add(aeF);
                Context.SaveChanges();
                return aeF;
            }
        }

        public int SizeSet(int id, long size)
        {
            var aeF = OneRaw(id);

            // 0 when the row is missing.
            if (aeF == null)
                return 0;

            aeF.Size = size;

            lock (RepositoryLock)
            {
                Context.AttestationAchevementTravauxFiles.Update(aeF);
                // The EF Core SaveChanges count is the return value.
                return Context.SaveChanges();
            }
        }

        public long SizeGet(int id)
        {
            // A missing row reads as 0.
            return OneRaw(id)?.Size ?? 0;
        }
    }
}
