using System.IO;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Interfaces;
using FileAccess = dralaVia.Mobile.Core.Interfaces.FileAccess;

namespace dralaVia.Mobile.Droid.Services.Storage
{
    /// <summary>
    /// A file of the device's file system at a full path.
    /// </summary>
    public class FileSystemFile : IFile
    {
        public FileSystemFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// Deleting a file that is already gone does nothing.
        /// </summary>
        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            File.Delete(Path);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Read opens the existing file shared for reading; ReadAndWrite creates it when missing.
        /// </summary>
        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Stream stream = fileAccess == FileAccess.ReadAndWrite
                ? new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.None)
                : new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read);
            return Task.FromResult(stream);
        }
    }
}
