/*
 * A file counts as downloaded once its LocalPath holds non-blank text; a null file is not
 * downloaded.
 */
namespace belvaRix.Contracts.Interfaces
{
    public static class LocalFileMixins
    {
        public static bool IsDownloaded(this ILocalFile f)
        {
            return !string.IsNullOrWhiteSpace(f?.LocalPath);
        }
    }
}
