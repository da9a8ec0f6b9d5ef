// Stand-in for Xamarin.Essentials.FilePicker (the package's netstandard build throws): the user picks
// a file through MediaPicker.Chooser (kind "file"); null when unset or cancelled.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class FilePicker
    {
        public static Task<FileResult> PickAsync() => MediaPicker.ChooseAsync("file");
    }
}
