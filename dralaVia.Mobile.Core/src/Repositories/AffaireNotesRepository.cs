/*
 * Stores affaire notes locally and tracks their synchronisation through each row's SyncStatus,
 * with RepositoryLock held around context access. Local edits go through UpdateNote, which flags a
 * row PendingChanges, and MarkAsDeleted, which keeps the row but flags it MarkedAsDeleted;
 * AllPending and AllMarkedAsDeleted list those rows. Incoming notes go through FullInsertOrUpdate,
 * which asks HasPendingModification first so an unsent local edit survives, or
 * FullForceInsertOrUpdate, which replaces every note of the affaire while carrying over the stored
 * calendar event id. Local-only notes take negative ids from NextFreeLocalOnlyId.
 */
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
    public class AffaireNotesRepository : RepositoryBase
    {
        public AffaireNotesRepository(ApplicationDbContext dbContext) : base(dbContext)
        {
        }

        public IReadOnlyList<IAffaireNote> AllPending()
        {
            lock (RepositoryLock)
            {
                // Returns the stored row objects themselves, not AffaireNote copies as
                // OneByIdAffaire does.
                return Context.AffaireNotes.Where(_ => _.SyncStatus == SyncStatus.PendingAdd || _.SyncStatus == SyncStatus.PendingChanges).ToArray();
            }
        }

        public IReadOnlyList<IAffaireNote> AllMarkedAsDeleted()
        {
            lock (RepositoryLock)
            {
                return Context.AffaireNotes
                    .Where(_ => _.SyncStatus == SyncStatus.MarkedAsDeleted).ToArray();
            }
        }

        public IAffaireNote OneByIdAffaire(int id)
        {
            lock (RepositoryLock)
            {
                // Rows flagged MarkedAsDeleted are skipped, and BuildNote turns a missing note
                // into null.
                return BuildNote(Context.AffaireNotes.FirstOrDefault(_ => _.FkIdAffaire == id && _.SyncStatus != SyncStatus.MarkedAsDeleted));
            }
        }
        
        public T FullInsertOrUpdate<T>(T note) where T : IAffaireNote
        {
            if (note == null)
            {
                throw new ArgumentNullException(nameof(note));
            }

            // Ne pas écraser une modification locale en cours d'envoi.
            if (HasPendingModification(note))
            {
                return note;
            }

            var id = note.Id;

            lock (RepositoryLock)
            {
                var single = Context.AffaireNotes.FirstOrDefault(_ => _.Id == id);
                // No row has this id yet, so the note is inserted as given.
                if (single == null)
                {
                    Context.AffaireNotes.Add(new Table_AffaireNotes(note));
                    Context.SaveChanges();
                    return note;
                }

                // Only content and metadata are copied; SyncStatus and CalendarEventId keep their
                // stored values.
                single.Id = id;
                single.Created = note.Created;
                single.Modified = note.Modified;
                single.Alarme = note.Alarme;
                single.FkIdIntervenant = note.FkIdIntervenant;
                single.FkIdAffaire = note.FkIdAffaire;
                single.Contenu = note.Contenu;

                Context.AffaireNotes.Update(single);
                Context.SaveChanges();
                return note;
            }
        }

        public T FullForceInsertOrUpdate<T>(T note) where T : IAffaireNote
        {
            if (note == null)
            {
                throw new ArgumentNullException(nameof(note));
            }

            // Conserve le lien avec l'agenda : un resync serveur ne doit ni dupliquer
            // ni orpheliner l'événement déjà créé sur le téléphone.
            var calendarEventId = CalendarEventIdGet(note.Id);
            // The calendar id is read first because this delete removes the row; it removes every
            // note of the affaire, not only this id, so the affaire is left with just the incoming
            // note.
            ForceDeleteByIdAffaire(note.FkIdAffaire);
            lock (RepositoryLock)
            {
                Context.AffaireNotes.Add(new Table_AffaireNotes(note) { CalendarEventId = calendarEventId });
                Context.SaveChanges();
            }

            return note;
        }

        /// <summary>
        /// Soft delete: the row stays so AllMarkedAsDeleted can still report it, while
        /// OneByIdAffaire and UpdateNote ignore it; returns false when no row has the id.
        /// </summary>
        public bool MarkAsDeleted(int id)
        {
            lock (RepositoryLock)
            {
                var dbr = Context.AffaireNotes.FirstOrDefault(_ => _.Id == id);
                if (dbr == null)
                {
                    return false;
                }

                dbr.SyncStatus = SyncStatus.MarkedAsDeleted;
                Context.AffaireNotes.Update(dbr);
                Context.SaveChanges();
                return true;
            }
        }

        /// <summary>
        /// Removes rows outright whatever their SyncStatus, pending ones included, and returns the
        /// value RemoveRange reports.
        /// </summary>
        public int ForceDeleteByIdAffaire(int fkIdAffaire)
        {
            lock (RepositoryLock)
            {
                var r = Context.AffaireNotes.RemoveRange(_ => _.FkIdAffaire == fkIdAffaire);
                Context.SaveChanges();
                return r;
            }
        }

        /// <summary>
        /// Changes only Contenu and Alarme and flags the row PendingChanges, even one that was
        /// PendingAdd; a missing or deleted note leaves the store untouched, and the argument is
        /// returned either way.
        /// </summary>
        public T UpdateNote<T>(T note) where T : IAffaireNote
        {
            var id = note.Id;
            lock (RepositoryLock)
            {
                var dbr = Context.AffaireNotes.FirstOrDefault(_ => _.Id == id && _.SyncStatus != SyncStatus.MarkedAsDeleted);
                if (dbr == null)
                {
                    return note;
                }

                dbr.Contenu = note.Contenu;
                dbr.Alarme = note.Alarme;
                dbr.SyncStatus = SyncStatus.PendingChanges;
                Context.AffaireNotes.Update(dbr);
                Context.SaveChanges();
            }

            return note;
        }

        /// <summary>
        /// Same countdown as for attestations: ids -2 and -5 give -6, and with no negative id the
        /// caught exception leads to -1.
        /// </summary>
        public int NextFreeLocalOnlyId()
        {
            try
            {
                lock (RepositoryLock)
                {
                    return Context.AffaireNotes.Where(_ => _.Id < 0).Min(_ => _.Id) - 1;
                }
            }
            catch (InvalidOperationException)
            {
            }

            return -1;
        }
        
        /// <summary>
        /// Decides whether an incoming note must not overwrite the stored row with the same id; a
        /// null argument or no stored row means there is nothing to protect.
        /// </summary>
        public virtual bool HasPendingModification<T>(T incoming) where T : IAffaireNote
        {
            if (incoming == null)
            {
                return false;
            }

            var id = incoming.Id;
            lock (RepositoryLock)
            {
                var e = Context.AffaireNotes.FirstOrDefault(_ => _.Id == id);
                if (e == null)
                {
                    return false;
                }

                switch (e.SyncStatus)
                {
                    // Example: a PendingChanges row whose Contenu and Alarme equal the incoming
                    // note gives false, so FullInsertOrUpdate overwrites it; a differing Alarme
                    // gives true.
                    case SyncStatus.PendingChanges:
                        // Préserver uniquement une vraie modification locale non envoyée.
                        return e.Contenu != incoming.Contenu || e.Alarme != incoming.Alarme;
                    // A note created locally and not yet sent, or one deleted locally, is kept.
                    case SyncStatus.PendingAdd:
                    case SyncStatus.MarkedAsDeleted:
                        return true;
                    default:
                        return false;
                }
            }
        }

        IAffaireNote BuildNote(IAffaireNote n)
        {
            return n == null ? null : new AffaireNote(n);
        }

        /// <summary>
        /// Returns what SaveChanges reports, or 0 when no row has the id; SingleOrDefault throws if
        /// several rows share the id.
        /// </summary>
        public int CalendarEventIdSet(int id, string calendarEventId)
        {
            lock (RepositoryLock)
            {
                var single = Context.AffaireNotes.SingleOrDefault(_ => _.Id == id);
                if (single == null)
                {
                    return 0;
                }

                single.CalendarEventId = calendarEventId;
                Context.AffaireNotes.Update(single);
                return Context.SaveChanges();
            }
        }

        /// <summary>
        /// Null both when the note is missing and when it has no event id, which
        /// FullForceInsertOrUpdate then stores on the new row.
        /// </summary>
        public string CalendarEventIdGet(int id)
        {
            lock (RepositoryLock)
            {
                return Context.AffaireNotes.SingleOrDefault(_ => _.Id == id)?.CalendarEventId;
            }
        }
    }
}
