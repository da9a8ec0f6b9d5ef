using System;

namespace dralaVia.Mobile.Core
{
    public static class DateValidityExtensions
    {
        /// <summary>
        /// True for a date that was really set: not null and not one of the DateTime limits (the
        /// value of a date never written).
        /// </summary>
        public static bool IsValidDate(this DateTime? date)
        {
            return date.HasValue && date.Value > DateTime.MinValue && date.Value < DateTime.MaxValue;
        }
    }
}
