// Stand-in for Plugin.Calendars (package CClarke.Plugin.Calendars, not served here): the device's
// calendars and their events are kept in calendars.json in DRALAVIA_DEVICE_DIR (else a folder in
// the temp dir).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        public static ICalendars Current { get; } = new DeviceCalendars();
    }

    public class DeviceCalendars : ICalendars
    {
        private readonly object _gate = new object();

        private class Store
        {
            public List<Calendar> Calendars { get; set; } = new List<Calendar>();
            public List<StoredEvent> Events { get; set; } = new List<StoredEvent>();
        }

        private class StoredEvent
        {
            public string CalendarID { get; set; }
            public CalendarEvent Event { get; set; }
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (_gate) return Task.FromResult<IList<Calendar>>(Load().Calendars);
        }

        public Task<Calendar> CreateCalendarAsync(string calendarName, string color = null)
        {
            var calendar = new Calendar { ExternalID = Guid.NewGuid().ToString("N"), Name = calendarName, Color = color };
            lock (_gate)
            {
                var store = Load();
                store.Calendars.Add(calendar);
                Save(store);
            }
            return Task.FromResult(calendar);
        }

        /// <summary>The event with that id, or null.</summary>
        public Task<CalendarEvent> GetEventByIdAsync(string externalId)
        {
            lock (_gate) return Task.FromResult(Load().Events.FirstOrDefault(e => e.Event.ExternalID == externalId)?.Event);
        }

        /// <summary>Adds the event (giving it its ExternalID) or replaces the one with its ExternalID.</summary>
        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_gate)
            {
                var store = Load();
                if (store.Calendars.All(c => c.ExternalID != calendar?.ExternalID))
                    throw new ArgumentException("Unknown calendar", nameof(calendar));
                if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                    calendarEvent.ExternalID = Guid.NewGuid().ToString("N");
                store.Events.RemoveAll(e => e.Event.ExternalID == calendarEvent.ExternalID);
                store.Events.Add(new StoredEvent { CalendarID = calendar.ExternalID, Event = calendarEvent });
                Save(store);
            }
            return Task.CompletedTask;
        }

        /// <summary>False when the calendar holds no such event.</summary>
        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_gate)
            {
                var store = Load();
                var removed = store.Events.RemoveAll(e => e.CalendarID == calendar?.ExternalID
                                                          && e.Event.ExternalID == calendarEvent?.ExternalID) > 0;
                if (removed) Save(store);
                return Task.FromResult(removed);
            }
        }

        private static string FilePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("DRALAVIA_DEVICE_DIR");
                if (string.IsNullOrWhiteSpace(dir)) dir = Path.Combine(Path.GetTempPath(), "dralavia-device");
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, "calendars.json");
            }
        }

        private static Store Load()
        {
            var path = FilePath;
            return File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
        }

        private static void Save(Store store) =>
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
    }
}
