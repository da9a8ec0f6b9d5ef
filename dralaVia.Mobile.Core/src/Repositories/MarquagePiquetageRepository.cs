/*
 * Stores site marking records for a job together with their network operators and each operator's
 * attestation, and tracks their synchronisation state. Reads load a record row, then its operators
 * by FkIdMarquagePiquetage, then each operator's attestation by FkIdAttestation. Writes replace a
 * record by deleting it and its children, then re-adding everything in one SaveChanges. Records
 * created on the device carry negative ids handed out by the NextFreeLocalOnly methods, and all
 * context access goes through the shared RepositoryLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;
using dralaVia.Mobile.Core.Repositories.FileRepositories;

namespace dralaVia.Mobile.Core.Repositories
{
    public class MarquagePiquetageRepository : RepositoryBase
    {
        /// <summary>
        /// DeleteById uses this to remove the record's files when asked.
        /// </summary>
        private readonly MarquagePiquetageFilesRepository _fileRepo;

        public MarquagePiquetageRepository(ApplicationDbContext dbContext, MarquagePiquetageFilesRepository fileRepo) : base(dbContext)
        {
            _fileRepo = fileRepo;
        }

        public IEnumerable<IMarquagePiquetage> AllByIdAffaire(int id)
        {
            lock (RepositoryLock)
                return (from x in Context.MarquagesPiquetages.Where(_ => _.FkIdAffaire == id).ToArray()
                        select BuildOneMarquagePiquetage(x))
                    .Where(b => b != null)
                    .ToArray();
        }

        public IEnumerable<IMarquagePiquetage> NewLocalToSyncByIdAffaire(int id)
        {
            // Ids of zero or below select records created locally that have no positive id yet.
            lock (RepositoryLock)
                return (from x in Context.MarquagesPiquetages.Where(_ => _.FkIdAffaire == id && _.Id <= 0).ToArray()
                        select BuildOneMarquagePiquetage(x))
                    .Where(b => b != null)
                    .ToArray();
        }

        private MarquagePiquetage BuildOneMarquagePiquetage(Table_MarquagePiquetage mp)
        {
            var ret = new MarquagePiquetage(mp);
            BuildExploitants(mp, ref ret);
            return ret;
        }


        private void BuildExploitants(Table_MarquagePiquetage mp, ref MarquagePiquetage ret)
        {
            var exploits = Context.ExploitantsReseau.Where(_ => _.FkIdMarquagePiquetage == mp.Id).ToArray();
            foreach (var e in exploits)
            {
                var exploit = new ExploitantReseau(e);
                // An operator whose FkIdAttestation matches no row is still added, with its
                // Attestation left unset.
                var attest = Context.AttestationsMarquagePiquetage.FirstOrDefault(_ => _.Id == exploit.FkIdAttestation);
                if (attest != null)
                    exploit.Attestation = new AttestationMarquagePiquetage(attest);

                ret.Exploitants.Add(exploit);
            }
        }

        public int NextFreeLocalOnlyId()
        {
            try
            {
                lock (RepositoryLock)
                    return Context.MarquagesPiquetages.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
            }
            catch(InvalidOperationException)
            {
                return -1;
            }
        }

        public int NextFreeLocalOnlyExploitantId()
        {
            try
            {
                lock (RepositoryLock)
                    return Context.ExploitantsReseau.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
            }
            catch (InvalidOperationException)
            {
                return -1;
            }
        }

        public void DeleteById(int id, bool deleteFiles)
        {
            lock (RepositoryLock)
            {
                // Attestation ids are read from the operators before the operators are removed,
                // because once they are gone the link to the attestations is lost.
                var idsAttestations = Context.ExploitantsReseau
                    .Where(_ => _.FkIdMarquagePiquetage == id)
                    .ToArray()
                    .Select(b => b.FkIdAttestation);

                Context.AttestationsMarquagePiquetage.RemoveRange(_ => idsAttestations.Contains(_.Id));
                Context.ExploitantsReseau.RemoveRange(_ => _.FkIdMarquagePiquetage == id);
                Context.MarquagesPiquetages.RemoveRange(_ => _.Id == id);

                if (deleteFiles)
                    _fileRepo.DeleteByIdMarquage(id);

                // A single SaveChanges commits the attestation, operator and record removals
                // together.
                Context.SaveChanges();
            }
        }

        public IMarquagePiquetage OneById(int id)
        {
            lock (RepositoryLock)
            {
                var first = Context.MarquagesPiquetages.FirstOrDefault(_ => _.Id == id);
                return first != null ? BuildOneMarquagePiquetage(first) : null;
            }
        }

        public IEnumerable<IMarquagePiquetage> AllPending()
        {
            lock (RepositoryLock)
                return (from x in (Context.MarquagesPiquetages
                            .Where(_ => _.SyncStatus == SyncStatus.NeedToSync ||
                                        _.SyncStatus == SyncStatus.NeedToUpdate)
                            .ToArray())
                        select BuildOneMarquagePiquetage(x))
                    .Where(b => b != null)
                    .ToArray();
        }

        public IEnumerable<IMarquagePiquetage> AllMarkedAsDeleted()
        {
            lock (RepositoryLock)
                return Context.MarquagesPiquetages
                    .Where(_ => _.SyncStatus == SyncStatus.NeedToBeDeleted)
                    .ToArray();
        }

        public bool AnyToSync()
        {
            // True when any record has one of the three pending statuses, including deletion,
            // which AllPending does not return.
            lock (RepositoryLock)
                return Context.MarquagesPiquetages
                    .Any(_ => _.SyncStatus == SyncStatus.NeedToBeDeleted ||
                              _.SyncStatus == SyncStatus.NeedToSync ||
                              _.SyncStatus == SyncStatus.NeedToUpdate);
        }

        public void ForceInsertOrUpdate(IEnumerable<IMarquagePiquetage> items)
        {
            // Each item is replaced in its own delete-and-save cycle, so if one fails, the items
            // before it are already saved.
            foreach (var i in items)
                ForceInsertOrUpdate(i);
        }

        public MarquagePiquetage ForceInsertOrUpdate(IMarquagePiquetage mp)
        {
            if (mp == null)
                throw new ArgumentNullException(nameof(mp));

            // The existing record and its children are removed without touching files, so a
            // re-insert keeps its files.
            DeleteById(mp.Id, false);

            // Later steps work from this copy, and it is also the value returned.
            var clean = new MarquagePiquetage(mp);
            lock (RepositoryLock)
            {
                foreach (var exploitantReseau in clean.Exploitants)
                {
                    if (exploitantReseau.Attestation != null)
                        Context.AttestationsMarquagePiquetage.Add(
                            new Table_AttestationMarquagePiquetage(exploitantReseau.Attestation));

                    Context.ExploitantsReseau.Add(new Table_ExploitantReseau(exploitantReseau));
                }

                // If a row with this id is still tracked, it is updated in place and marked
                // Modified instead of being added again, since EF Core cannot track two instances
                // with the same key.
                var previous = Context.MarquagesPiquetages.Local.FirstOrDefault(x => x.Id == mp.Id);
                if (previous == null)
                    Context.MarquagesPiquetages.Add(new Table_MarquagePiquetage(clean));
                else
                {
                    previous.UpdateFrom(clean);
                    Context.Entry(previous).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                }

                Context.SaveChanges();
            }

            return clean;
        }

        public void Touch(int id, SyncStatus status)
        {
            lock (RepositoryLock)
            {
                var first = Context.MarquagesPiquetages.FirstOrDefault(_ => _.Id == id);
                // Unknown ids are ignored.
                if (first == null)
                    return;

                first.Touch(status);
                // Update marks the whole row as modified before the new status is saved.
                Context.MarquagesPiquetages.Update(first);
                Context.SaveChanges();
            }
        }

        public DateTime? LastFilesSyncGet(int id)
        {
            DateTime? ret;
            lock (RepositoryLock)
            {
                var mp = Context.MarquagesPiquetages.FirstOrDefault(_ => _.Id == id);
                ret = mp?.LastFilesSync;
            }
            return ret;
        }

        public void LastFilesSyncSet(int id, DateTime? dt)
        {
            lock (RepositoryLock)
            {
                var mp = Context.MarquagesPiquetages.FirstOrDefault(x => x.Id == id);
                // The id must belong to a stored record, since mp is dereferenced directly.
                mp.LastFilesSync = dt;
                Context.SaveChanges();
            }
        }
    }
}
