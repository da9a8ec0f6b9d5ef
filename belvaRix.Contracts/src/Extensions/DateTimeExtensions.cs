/*
 * Shifts a date by a count of working days, where a working day is any day other than Saturday or
 * Sunday.
 */
using System;

namespace belvaRix.Contracts.Extensions
{
    public static class DateTimeExtensions
    {
        public static DateTime AddWeekdays(this DateTime date, int days)
        {
            int sign = days < 0 ? -1 : 1;
            int count = Math.Abs(days);

            // Steps one calendar day at a time and counts only days that land on a weekday, so
            // Friday plus 1 gives Monday and Monday minus 1 gives Friday. With 0 the date comes
            // back unchanged, even on a weekend, and the time of day is always kept.
            for (int i = 0; i < count; )
            {
                date = date.AddDays(sign);
                if (date.IsWeekDay())
                    ++i;
            }

            return date;
        }

        public static bool IsWeekDay(this DateTime date)
        {
            return date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday;
        }
    }
}
