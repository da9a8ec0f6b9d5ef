/*
 * Keeps device calendar events in step with note alarms on an affaire, through the injected
 * ICalendars service. Each operation first finds the "Alarmes" calendar, creating it when it is
 * absent, and looks up an existing event by its external id. SetupCalendarEventIfNeeded then
 * deletes, creates or updates one event depending on whether an id and an alarm are present, and
 * uses FromAffaireNote to build the event.
 */
using System;
using System.Threading.Tasks;
using belvaRix.Contracts.Interfaces;
using Plugin.Calendars.Abstractions;

namespace dralaVia.Mobile.Core.Calendars
{
    public class NoteReminderManager
    {
        private readonly ICalendars _impl;

        public NoteReminderManager(ICalendars impl)
        {
            _impl = impl;
        }

        /// <summary>
        /// Lists every calendar on each call and returns the first one named exactly "Alarmes";
        /// only when none matches does it create one with that name and colour.
        /// </summary>
        public async Task<Calendar> GetBelvaRixCalendar()
        {
            var calendars = await _impl.GetCalendarsAsync();
            foreach (var calendar in calendars)
            {
                if (calendar.Name == "Alarmes")
                {
                    return calendar;
                }
            }

            return await _impl.CreateCalendarAsync("Alarmes", "#005EB8");
        }

        public async Task DeleteByExternalId(string externalId)
        {
            // A null or empty id means no event was ever stored, so there is nothing to delete.
            if (string.IsNullOrEmpty(externalId))
            {
                return;
            }

            var evt = await _impl.GetEventByIdAsync(externalId);
            if (evt == null)
            {
                return;
            }

            await _impl.DeleteEventAsync(await GetBelvaRixCalendar(), evt);
        }

        /// <summary>
        ///     Appeler avec null ca supprime l'évènement si y'en avait un
        /// </summary>
        public async Task<CalendarEvent> SetupCalendarEventIfNeeded(string externalId, IAffaireMinimum aff,
            IAffaireNote? note)
        {
            // With no stored id and no alarm there is no event to delete and none to create.
            if (string.IsNullOrWhiteSpace(externalId) && !note!.Alarme!.HasValue)
            {
                return null;
            }

            var cl = await GetBelvaRixCalendar();

            CalendarEvent evenement = null;
            if (!string.IsNullOrWhiteSpace(externalId))
            {
                evenement = await _impl.GetEventByIdAsync(externalId);
            }

            // A stored id with the alarm cleared means the reminder is removed: the event is
            // deleted if it is still found, and null tells the caller no event remains.
            if (!string.IsNullOrWhiteSpace(externalId) && note?.Alarme == null)
            {
                if (evenement != null)
                {
                    await _impl.DeleteEventAsync(cl, evenement);
                }
                return null;
            }

            var evt = FromAffaireNote(aff, note);
            if (evt == null)
            {
                return null;
            }
            if (evenement != null)
            {
                // Reusing the found event's ExternalID makes the add-or-update call target that
                // event rather than add a second one.
                evt.ExternalID = evenement.ExternalID;
            }
            // A zero TimeBefore fires the reminder at the event's start, which is the alarm time.
            evt.Reminders.Add(new CalendarEventReminder
            {
                TimeBefore = TimeSpan.Zero,
                Method = CalendarReminderMethod.Default
            });


            await _impl.AddOrUpdateEventAsync(cl, evt);
            return evt;
        }

        public static CalendarEvent FromAffaireNote(IAffaireMinimum aff, IAffaireNote n)
        {
            if (aff == null)
            {
                throw new ArgumentNullException(nameof(aff));
            }

            if (n == null)
            {
                throw new ArgumentNullException(nameof(n));
            }

            if (!n.Alarme.HasValue)
            {
                return null;
            }

            // For example, an alarm at 14:00 gives an event from 14:00 to 15:00, titled with the
            // affaire number and described by the note content.
            var dt = n.Alarme.Value;
            var contenu = n.Contenu;
            return new CalendarEvent
            {
                Name = aff.NumAffaire,
                AllDay = false,
                Description = contenu,
                Start = dt,
                End = dt.AddHours(1)
            };
        }
    }
}
