using System.IO;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Core.Interfaces;

namespace dralaVia.Mobile.Droid.Services.Storage
{
    /// <summary>
    /// Looks files up on the device's file system by full path.
    /// </summary>
    public class DesktopFileSystem : IFileSystem
    {
        /// <summary>
        /// Null when no file exists at the path.
        /// </summary>
        public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();
            IFile file = !string.IsNullOrEmpty(path) && File.Exists(path) ? new FileSystemFile(path) : null;
            return Task.FromResult(file);
        }
    }
}
