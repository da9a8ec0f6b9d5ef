// Stand-in for Xamarin.Essentials.MediaPicker (the package's netstandard build throws). The device
// side (the host) sets Chooser: it asks the user for the file that the camera took ("camera") or that
// was picked in the gallery ("photo") or the file picker ("file", see FilePicker) and gives its path;
// null or empty is the user cancelling, which gives a null result as on a device. Unset, there is no one
// to ask: the camera takes a blank photo into the device folder (see DeviceFolder), pickers give null.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        /// <summary>Kind ("camera", "photo" or "file") -> path of the chosen file; null or empty: cancelled.</summary>
        public static Func<string, Task<string>> Chooser { get; set; }

        // An 8x8 mid-grey baseline JPEG: quantisation table of ones, one-code DC and AC Huffman tables,
        // and a single block whose DC difference is 0 and whose AC coefficients end at once (EOB).
        private static readonly byte[] BlankJpeg =
        {
            0xFF, 0xD8,                                                         // SOI
            0xFF, 0xDB, 0x00, 0x43, 0x00,                                       // DQT 0, then 64 ones
            1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
            1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
            0xFF, 0xC0, 0x00, 0x0B, 8, 0x00, 0x08, 0x00, 0x08, 1, 1, 0x11, 0,   // SOF0 8x8, one component
            0xFF, 0xC4, 0x00, 0x14, 0x00, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x00, // DHT DC 0
            0xFF, 0xC4, 0x00, 0x14, 0x10, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0x00, // DHT AC 0
            0xFF, 0xDA, 0x00, 0x08, 1, 1, 0x00, 0, 63, 0,                       // SOS
            0x3F,                                                               // bits 0 (DC), 0 (EOB), padding
            0xFF, 0xD9,                                                         // EOI
        };

        public static async Task<FileResult> CapturePhotoAsync()
        {
            if (Chooser != null) return await ChooseAsync("camera").ConfigureAwait(false);
            var path = DeviceFolder.FilePath("IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + ".jpg");
            File.WriteAllBytes(path, BlankJpeg);
            return new FileResult(path);
        }

        public static Task<FileResult> PickPhotoAsync() => ChooseAsync("photo");

        /// <summary>Asks Chooser for a file of that kind; null when unset or cancelled.</summary>
        internal static async Task<FileResult> ChooseAsync(string kind)
        {
            var chooser = Chooser;
            var path = chooser == null ? null : await chooser(kind).ConfigureAwait(false);
            if (string.IsNullOrEmpty(path)) return null;
            if (!File.Exists(path)) throw new FileNotFoundException("No such file to pick", path);
            return new FileResult(Path.GetFullPath(path));
        }
    }
}
