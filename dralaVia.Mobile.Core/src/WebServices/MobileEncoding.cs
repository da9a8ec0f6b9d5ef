using System.Text;

namespace dralaVia.Mobile.Core.WebServices
{
    public static class MobileEncoding
    {
        /// <summary>
        /// UTF-8 without a byte order mark, for JSON bodies.
        /// </summary>
        public static readonly Encoding UTF8NoBOM = new UTF8Encoding(false);
    }
}
