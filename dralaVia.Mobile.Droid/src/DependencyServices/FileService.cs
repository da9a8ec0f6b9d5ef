/*
 * Provides file helpers rooted at the app's Personal folder. It resolves paths, copies embedded
 * resources out, moves files into a sibling tmp folder, reads and writes text, and opens a file in
 * another app through a FileProvider. A shared _lock serializes most operations on one instance,
 * but GetFolderPath, MoveResourceTo and FileLength run without it. Names are joined with
 * Path.Combine, so a rooted filename replaces the folder.
 */
using System.IO;
using AndroidX.Core.Content;
using belvaRix.Contracts;
using dralaVia.Mobile.Core.Interfaces;
using Plugin.CurrentActivity;

namespace dralaVia.Mobile.Droid.DependencyServices
{
    public class FileService : IFileService
    {
        private readonly string _docFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        private readonly object _lock = new object();

        /// <summary>
        /// Creates the folder if needed; the file itself is not created.
        /// </summary>
        public string GetFolderPath(string filename)
        {
            CreateDir(_docFolder);
            return Path.Combine(_docFolder, filename);
        }

        private void CreateDir(string docFolder)
        {
            if (!Directory.Exists(docFolder))
                Directory.CreateDirectory(docFolder);
        }

        /// <summary>
        /// An existing file is returned untouched, so a later call with a changed resource does not
        /// replace an earlier copy.
        /// </summary>
        public string MoveResourceTo(string resource, string filename)
        {
            string filePath = Path.Combine(_docFolder, filename);

            if (File.Exists(filePath))
                return filePath;

            var assembly = typeof(dralaVia.Mobile.App).Assembly;
            Stream dest = assembly.GetManifestResourceStream(resource);

            using (var fileStream = System.IO.File.Create(filePath))
            {
                dest.CopyTo(fileStream);
                return filePath;
            }
        }

        public string MoveFileInTemp(string path, string filename, bool remove = true)
        {
            string pathTmp = Path.Combine(_docFolder, "..", "tmp");
            CreateDir(pathTmp);

            string filePath = Path.Combine(pathTmp, filename);
            // Deleting first lets File.Copy succeed, since it throws when the target exists; with
            // remove set, copy then delete acts as a move.
            lock (_lock)
            {
                if(File.Exists(filePath))
                    File.Delete(filePath);
                
                File.Copy(path, filePath);
                if (remove)
                    File.Delete(path);
            }

            return filePath;
        }

        public void CreateFile(string filename, string content)
        {
            string filePath = Path.Combine(_docFolder, filename);
            lock (_lock)
            {
                File.WriteAllText(filePath, content);
            }
        }

        public string ReadFileContent(string filename)
        {
            string filePath = Path.Combine(_docFolder, filename);
            // Returns null for a missing file instead of throwing.
            if (!FileExists(filename))
                return null;

            lock (_lock)
            {
                return File.ReadAllText(filePath);
            }
        }

        public bool FileExists(string filename)
        {
            string path = Path.Combine(_docFolder, filename);
            return PathExists(path);
        }

        public bool PathExists(string path)
        {
            lock (_lock)
            {
                return File.Exists(path);
            }
        }

        public void DeleteFilePath(string filePath)
        {
            lock (_lock)
            {
                // Null or empty paths are skipped; File.Delete does not throw for a file that does
                // not exist.
                if (!string.IsNullOrEmpty(filePath))
                    File.Delete(filePath);
            }
        }

        /// <summary>
        /// The MIME type comes from the extension of fileName, but the file opened is at path. The
        /// authority is the package name plus ".fileprovider", which must match a declared
        /// FileProvider. GrantReadUriPermission lets the viewer read the content URI, and a toast
        /// is shown when no app handles the type.
        /// </summary>
        public void PreviewFile(string fileName, string path)
        {
            var mimeType = global::Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(FileExtensionsHelper.GetFileExtension(fileName));

            using (var document = new Java.IO.File(path))
            {
                try
                {
                    //create a Uri object from the file path
                    var docURI =
                        FileProvider.GetUriForFile(global::Android.App.Application.Context,
                            $"{(global::Android.App.Application.Context.PackageName)}.fileprovider", document);

                    var intent = new global::Android.Content.Intent(global::Android.Content.Intent.ActionView);

                    intent.SetDataAndType(docURI, mimeType);
                    intent.AddFlags(global::Android.Content.ActivityFlags.GrantReadUriPermission);
                    
                    CrossCurrentActivity.Current.Activity.StartActivity(intent);
                }
                catch (global::Android.Content.ActivityNotFoundException)
                {
                    global::Android.Widget.Toast.MakeText(CrossCurrentActivity.Current.Activity,
                            "Impossible de trouver une application pour ouvrir ce type de fichier", global::Android.Widget.ToastLength.Long)
                        .Show();
                }
            }
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when nothing exists at path.
        /// </summary>
        public long FileLength(string path)
        {
            FileInfo f = new FileInfo(path);
            return f.Length;
        }
    }
}
