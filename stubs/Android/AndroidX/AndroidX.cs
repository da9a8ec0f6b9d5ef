// Stand-in for the AndroidX (AppCompat, Core) and Google Material bindings: the app-compat activity and
// button, the FileProvider content URIs and the bottom navigation view.
using System;
using System.Linq;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : global::Android.App.Activity
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatButton : global::Android.Widget.Button
    {
        public AppCompatButton(global::Android.Content.Context context) : base(context) { }
    }
}

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// A content:// URI under the provider's authority for the file (a root-path entry: the file's absolute
        /// path follows "/root"), which the receiving app reads through the granted permission.
        /// </summary>
        public static global::Android.Net.Uri GetUriForFile(global::Android.Content.Context context, string authority, Java.IO.File file)
        {
            if (string.IsNullOrEmpty(authority)) throw new ArgumentException("Missing authority", nameof(authority));
            var path = file.AbsolutePath.Replace('\\', '/');
            return global::Android.Net.Uri.Parse($"content://{authority}/root{(path.StartsWith("/") ? "" : "/")}{string.Join("/", path.Split('/').Select(Uri.EscapeDataString))}");
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : global::Android.Widget.FrameLayout
    {
        public const int LabelVisibilityAuto = -1;

        public BottomNavigationView(global::Android.Content.Context context) : base(context) { }

        /// <summary>-1 auto, 0 selected, 1 labeled, 2 unlabeled.</summary>
        public int LabelVisibilityMode { get; set; } = LabelVisibilityAuto;
    }
}
