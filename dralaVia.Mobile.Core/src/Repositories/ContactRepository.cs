/*
 * Keeps a local store of contacts, where each row carries a SyncStatus of New or Modified while it
 * awaits syncing. UpdateReponse writes a reply locally and marks the row Modified, which makes it
 * appear in AllPendingModified. FullInsertOrUpdate, which takes incoming copies, first asks
 * HasPendingModification so that such a local change, or a New row, is not replaced.
 * NextFreeLocalOnlyId hands out negative ids counting down from -1. Every method that reaches the
 * context does so under RepositoryLock.
 */
namespace dralaVia.Mobile.Core.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using belvaRix.Contracts.Interfaces;
    using belvaRix.Contracts.Model;

    using dralaVia.EfCore;
    using dralaVia.Mobile.Core.Database.Tables;
    using dralaVia.Mobile.Core.Extensions;
    using dralaVia.Mobile.Core.Repositories.Base;

    public class ContactRepository : EchangeRepositoryBase
    {
        public ContactRepository(ApplicationDbContext dbContext)
            : base(dbContext)
        {
        }

        public Contact OneById(int id)
        {
            lock (RepositoryLock)
            {
                var result = Context.Contacts.FirstOrDefault(_ => _.Id == id);

                if (result == null)
                {
                    return null;
                }

                return new Contact(result);
            }
        }

        public IEnumerable<Contact> AllPendingNew()
        {
            lock (RepositoryLock)
            {
                // The rows are read into an array inside the lock, but the Select is lazy. Contact
                // objects are therefore built when the caller enumerates, after the lock is
                // released, and built anew on every enumeration.
                return Context.Contacts.Where(_ => _.SyncStatus == SyncStatus.New).ToArray().Select(b => new Contact(b));
            }
        }

        public IEnumerable<Contact> AllPendingModified()
        {
            lock (RepositoryLock)
            {
                return Context.Contacts.Where(_ => _.SyncStatus == SyncStatus.Modified).ToArray().Select(b => new Contact(b));
            }
        }

        public IReadOnlyList<Contact> AllByIdAffaire(int fkIdAffaire)
        {
            lock (RepositoryLock)
            {
                // Ordered by Id descending, so higher ids come first and negative ids land last.
                var contacts =
                    Context.Contacts.Where(_ => _.FkIdAffaire == fkIdAffaire).OrderByDescending(_ => _.Id).ToArray();

                return BuildContacts(contacts);
            }
        }

        public IReadOnlyList<Contact> AllByDestinataireId(string id)
        {
            lock (RepositoryLock)
            {
                // A contact matches when the given id is either its recipient or its author.
                var contacts = Context.Contacts.Where(
                    _ => _.DestinataireId == id || _.AuthorId == id).OrderByDescending(_ => _.Id).ToArray();

                return BuildContacts(contacts);
            }
        }

        public IReadOnlyList<Contact> ContactAtraiter()
        {
            lock (RepositoryLock)
            {
                var found = Context.Contacts.Where(_ => _.CanRepondre == true).ToArray();

                return BuildContacts(found);
            }
        }

        public IReadOnlyList<Contact> GetAllContact()
        {
            lock (RepositoryLock)
            {
                var found = Context.Contacts.ToArray();

                return BuildContacts(found);
            }
        }

        public T FullInsertOrUpdate<T>(T ctn)
            where T : IContact
        {
            if (ctn == null)
            {
                throw new ArgumentNullException(nameof(ctn));
            }

            // A pending local change wins: the incoming contact is returned unchanged and nothing
            // is written.
            if (HasPendingModification(ctn))
            {
                return ctn;
            }

            return FullForceInsertOrUpdate(ctn);
        }

        public T FullForceInsertOrUpdate<T>(T ctn)
            where T : IContact
        {
            if (ctn == null)
            {
                throw new ArgumentNullException(nameof(ctn));
            }

            // Replacement is delete-then-add. The delete saves in its own locked step, so a
            // failure in Add leaves the contact removed.
            DeleteById(ctn.Id);

            lock (RepositoryLock)
            {
                Context.Contacts.Add(new Table_Contacts(ctn));

                Context.SaveChanges();
            }

            return ctn;
        }

        public T UpdateReponse<T>(T ctn)
            where T : IContact
        {
            var id = ctn.Id;

            lock (RepositoryLock)
            {
                // Pas besoin de ChangeTracking : 1 SELECT en plus par rapport au insert.
                var found = Context.Contacts.FirstOrDefault(_ => _.Id == id);

                // An unknown id writes nothing, and the input is still returned.
                if (found != null)
                {
                    found.Reponse = ctn.Reponse;
                    // Marking the row Modified makes it show up in AllPendingModified and makes
                    // HasPendingModification protect the stored reply from incoming copies.
                    found.SyncStatus = SyncStatus.Modified;

                    Context.Contacts.Update(found);

                    Context.SaveChanges();
                }
            }

            return ctn;
        }

        public int DeleteById(int id)
        {
            lock (RepositoryLock)
            {
                var removed = Context.Contacts.RemoveRange(_ => _.Id == id);

                Context.SaveChanges();

                return removed;
            }
        }

        public int DeleteByIdAffaire(int id)
        {
            return 0;
        }

        public int NextFreeLocalOnlyId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    // The next id is one below the smallest negative id, so stored ids -1 and -3
                    // give -4. With no negative ids, Min over an empty set throws
                    // InvalidOperationException, which is caught so that -1 is returned.
                    return Context.Contacts.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }

        /// <summary>
        ///     Update activated only on pending modification and when Reponse is to write.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="incoming"></param>
        /// <returns></returns>
        public virtual bool HasPendingModification<T>(T incoming)
            where T : IContact
        {
            if (incoming == null)
            {
                return false;
            }

            var id = incoming.Id;

            lock (RepositoryLock)
            {
                // Pas besoin de ChangeTracking : 1 SELECT en plus par rapport au insert.
                var found = Context.Contacts.FirstOrDefault(_ => _.Id == id);

                switch (found?.SyncStatus)
                {
                    // For a Modified row, the incoming copy is refused only when it has no reply
                    // while the stored row has one, so a locally written reply is not wiped. An
                    // incoming copy that carries a reply goes through.
                    case SyncStatus.Modified:
                        // Qu'en est-il des données déjà postées ? Trop rare/compliqué/opaque pour un MVP.
                        return string.IsNullOrWhiteSpace(incoming.Reponse)
                               && string.IsNullOrWhiteSpace(found.Reponse) == false;
                    // A New row is kept over any incoming copy.
                    case SyncStatus.New:
                        // Notif arrivée après l'envoi du mail.
                        return true;
                }
            }

            // An unknown id, or any other status, lets the incoming copy be written.
            return false;
        }

        /// <summary>
        /// Wraps each row in a Contact, keeping the order of the input.
        /// </summary>
        private List<Contact> BuildContacts(IEnumerable<Table_Contacts> found)
        {
            var result = new List<Contact>();
            foreach (var f in found)
            {
                result.Add(new Contact(f));
            }

            return result;
        }
    }
}
