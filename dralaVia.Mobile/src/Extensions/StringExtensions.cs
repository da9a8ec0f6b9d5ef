using System.Linq;

namespace dralaVia.Mobile.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// A phone number as dialled: its digits, and a leading "+" (spaces, dots and dashes go).
        /// </summary>
        public static string ToPhone(this string number)
        {
            if (string.IsNullOrWhiteSpace(number)) return string.Empty;
            var trimmed = number.Trim();
            var digits = new string(trimmed.Where(char.IsDigit).ToArray());
            return trimmed.StartsWith("+") ? "+" + digits : digits;
        }
    }
}
