// Stand-in for Xamarin.Essentials.FileResult (the package's netstandard build throws): a file that
// MediaPicker or FilePicker handed back.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);
    }
}
