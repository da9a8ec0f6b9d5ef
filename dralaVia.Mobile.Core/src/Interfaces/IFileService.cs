namespace dralaVia.Mobile.Core.Interfaces
{
    /// <summary>
    /// Device file access given by the platform project (the Android FileService). File names are
    /// resolved under the app's own folder; paths are used as given.
    /// </summary>
    public interface IFileService
    {
        string GetFolderPath(string filename);
        string MoveResourceTo(string resource, string filename);
        string MoveFileInTemp(string path, string filename, bool remove = true);
        void CreateFile(string filename, string content);
        string ReadFileContent(string filename);
        bool FileExists(string filename);
        bool PathExists(string path);
        void DeleteFilePath(string filePath);
        void PreviewFile(string fileName, string path);
        long FileLength(string path);
    }
}
