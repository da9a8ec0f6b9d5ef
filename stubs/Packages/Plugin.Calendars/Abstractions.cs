// Stand-in for Plugin.Calendars.Abstractions (package CClarke.Plugin.Calendars, not served here):
// the calendar types NoteReminderManager uses.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Calendars.Abstractions
{
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();
        Task<Calendar> CreateCalendarAsync(string calendarName, string color = null);
        Task<CalendarEvent> GetEventByIdAsync(string externalId);
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }

    public class Calendar
    {
        public string ExternalID { get; set; }
        public string Name { get; set; }
        public string Color { get; set; }
    }

    public class CalendarEvent
    {
        public string ExternalID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; } = new List<CalendarEventReminder>();
    }

    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }
        public CalendarReminderMethod Method { get; set; }
    }

    public enum CalendarReminderMethod
    {
        Default
    }
}
