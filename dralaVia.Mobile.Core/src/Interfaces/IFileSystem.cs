using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// How a file is opened by <see cref="IFile.OpenAsync"/>.
    /// </summary>
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    /// <summary>
    /// A file on the device, as handed out by <see cref="IFileSystem"/>.
    /// </summary>
    public interface IFile
    {
        Task DeleteAsync(CancellationToken cancellationToken = default);
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// A folder on the device; <see cref="Combine"/> joins path parts like Path.Combine.
    /// </summary>
    public interface IFolder
    {
        string FullPath { get; }
        string Combine(params string[] paths);
    }

    /// <summary>
    /// Looks a file up by its full path; null when there is no file there.
    /// </summary>
    public interface IFileSystem
    {
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default);
    }
}
