/*
 * Treats a file as auto-syncable when the type that FileExtensionsHelper derives from its name's
 * extension is not 0; for a null file, a null name is passed on.
 */
namespace belvaRix.Contracts.Interfaces
{
    public static class AffaireFileLocalMixins
    {
        public static bool IsAutoSyncable(this IAffaireFile f)
        {
            return FileExtensionsHelper.GetFileType(FileExtensionsHelper.GetFileExtension(f?.Name)) != 0;
        }
    }
}
