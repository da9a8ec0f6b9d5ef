using System;
using System.Collections.Generic;
using System.IO;

namespace belvaRix.Contracts
{
    /// <summary>
    /// Kind of a file from its name.
    /// </summary>
    public static class FileExtensionsHelper
    {
        private static readonly IReadOnlyDictionary<string, FileType> TypesByExtension = new Dictionary<string, FileType>(StringComparer.OrdinalIgnoreCase)
        {
            { "jpg", FileType.Image }, { "jpeg", FileType.Image }, { "png", FileType.Image }, { "gif", FileType.Image }, { "bmp", FileType.Image },
            { "txt", FileType.Text },
            { "doc", FileType.Word }, { "docx", FileType.Word }, { "odt", FileType.Word }, { "rtf", FileType.Word },
            { "ppt", FileType.PowerPoint }, { "pptx", FileType.PowerPoint }, { "odp", FileType.PowerPoint },
            { "xls", FileType.Excel }, { "xlsx", FileType.Excel }, { "ods", FileType.Excel }, { "csv", FileType.Excel },
            { "pdf", FileType.Pdf },
        };

        /// <summary>
        /// Extension of a file name, lower case and without its dot ("Plan.PDF" gives "pdf"); empty
        /// when there is none, null for a null name.
        /// </summary>
        public static string GetFileExtension(string fileName)
        {
            if (fileName == null)
                return null;
            return Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant();
        }

        /// <summary>
        /// Kind of file of an extension (as given by GetFileExtension); Unknown when not known.
        /// </summary>
        public static FileType GetFileType(string extension)
        {
            if (string.IsNullOrEmpty(extension))
                return FileType.Unknown;
            return TypesByExtension.TryGetValue(extension.TrimStart('.'), out var type) ? type : FileType.Unknown;
        }
    }
}
