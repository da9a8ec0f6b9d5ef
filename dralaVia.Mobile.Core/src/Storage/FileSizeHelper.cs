/*
 * Formats a byte count as a short size using the unit abbreviations below.
 */
namespace dralaVia.Mobile.Core.Storage
{
    public static class FileSizeHelper
    {
        static readonly string[] Sizes = { "o", "Ko", "Mo", "Go", "To" };
        public static string ToHuman(long len)
        {
            var order = 0;
            double size = len;
            // Divides by 1024 until the unit reaches To, so 1536 gives 1.5 with Ko; the decimal
            // mark follows the current culture.
            while (size >= 1024 && order < Sizes.Length - 1)
            {
                order++;
                size /= 1024;
            }

            return $"{size:0.##} {Sizes[order]}";
        }
    }
}
