using dralaVia.Mobile.Core.Interfaces;

namespace dralaVia.Mobile.Droid.Services.Storage
{
    /// <summary>
    /// A folder of the device's file system; Combine builds paths under it.
    /// </summary>
    public class FileSystemFolder : IFolder
    {
        public FileSystemFolder(string path)
        {
            FullPath = path;
        }

        public string FullPath { get; }

        public string Combine(params string[] paths) => System.IO.Path.Combine(paths);
    }
}
