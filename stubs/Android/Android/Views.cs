// Stand-in for the Android platform (Mono.Android): Android.Views and Android.Widget views as a plain view
// tree (ids, parents, children, layout params, padding, text), Android.Webkit.MimeTypeMap and Toast. Nothing
// is drawn: Draw(Canvas) runs a view's OnDraw on a recording canvas when a host asks for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    public interface IViewParent : Android.Runtime.IJavaObject
    {
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.Shared;

        public int Id { get; set; } = -1;

        public ViewStates Visibility { get; set; } = ViewStates.Visible;

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public bool HorizontalScrollBarEnabled { get; set; } = true;
        public bool VerticalScrollBarEnabled { get; set; } = true;

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>How many redraws were asked for since the last Draw.</summary>
        public int PendingInvalidations { get; private set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void Invalidate() => PendingInvalidations++;

        /// <summary>Safe from any thread.</summary>
        public void PostInvalidate() => Android.OS.Looper.MainLooper.Post(Invalidate);

        public void Draw(Canvas canvas)
        {
            PendingInvalidations = 0;
            OnDraw(canvas);
        }

        protected virtual void OnDraw(Canvas canvas) { }

        /// <summary>Places the view (pixels, relative to its parent) and runs OnLayout.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r - l != Width || b - t != Height;
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        public View FindViewById(int id) => FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => FindViewTraversal(id) as T;

        internal virtual View FindViewTraversal(int id) => id == Id ? this : null;
    }

    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public void AddView(View child) => AddView(child, child.LayoutParameters);

        public void AddView(View child, LayoutParams layoutParams)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            child.LayoutParameters = layoutParams ?? new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            child.Parent = this;
            _children.Add(child);
        }

        public void RemoveView(View child)
        {
            if (_children.Remove(child))
                child.Parent = null;
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id)
                return this;
            foreach (var c in _children)
            {
                var found = c.FindViewTraversal(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    /// <summary>
    /// Builds views from the app's layout resources: the layout's name is the app's Resource.Layout constant
    /// with that id, its file Resources/layout/NAME.xml beside the app's assembly. Views are made from the
    /// element names (View, TextView, Button, FrameLayout, LinearLayout, RelativeLayout) with their id,
    /// text and text style.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = Android.App.ActivityThread.AppResourceName("Layout", resource);
            var file = name == null ? null : Path.Combine(Android.App.ActivityThread.AppDirectory, "Resources", "layout", name + ".xml");
            if (file == null || !File.Exists(file))
                throw new InflateException($"Resource ID #0x{resource:x} is not a layout of this app.");
            var view = Build(XElement.Load(file));
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Build(XElement e)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            View view = e.Name.LocalName switch
            {
                "View" => new View(Context),
                "TextView" => new Android.Widget.TextView(Context),
                "Button" => new Android.Widget.Button(Context),
                "FrameLayout" => new Android.Widget.FrameLayout(Context),
                "LinearLayout" => new Android.Widget.LinearLayout(Context),
                "RelativeLayout" => new Android.Widget.RelativeLayout(Context),
                _ => throw new InflateException($"Error inflating class {e.Name.LocalName}"),
            };
            var id = (string)e.Attribute(android + "id");
            if (id != null)
                view.Id = id.StartsWith("@android:id/")
                    ? (int)typeof(Android.Resource.Id).GetField(Pascal(id.Substring(12))).GetValue(null)
                    : Android.App.ActivityThread.AppResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            if (view is Android.Widget.TextView text)
            {
                text.Text = (string)e.Attribute(android + "text");
                var style = (string)e.Attribute(android + "textStyle");
                if (style != null)
                    text.SetTypeface(null, (style.Contains("bold") ? Android.Graphics.TypefaceStyle.Bold : 0)
                                           | (style.Contains("italic") ? Android.Graphics.TypefaceStyle.Italic : 0));
            }
            if (view is ViewGroup group)
                foreach (var child in e.Elements())
                    group.AddView(Build(child));
            return view;
        }

        static string Pascal(string name) => char.ToUpperInvariant(name[0]) + name.Substring(1);
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message) { }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public enum LayoutRules
    {
        AlignParentTop = 10,
        AlignParentRight = 11,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] _rules = new int[22];

            public LayoutParams(int width, int height) : base(width, height) { }

            /// <summary>Anchor is a view id, -1 (true) for a parent rule, or 0 to clear the rule.</summary>
            public void AddRule(LayoutRules verb, int subject) => _rules[(int)verb] = subject;

            public int[] GetRules() => (int[])_rules.Clone();
        }
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }

        public Typeface Typeface { get; private set; }

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>Shown toasts are kept in order for the screen (ShownToasts).</summary>
    public class Toast : Java.Lang.Object
    {
        static readonly List<Toast> Shown = new List<Toast>();

        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public static IReadOnlyList<Toast> ShownToasts
        {
            get
            {
                lock (Shown)
                    return Shown.ToArray();
            }
        }

        public string Text { get; }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public void Show()
        {
            lock (Shown)
                Shown.Add(this);
        }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback : Android.Runtime.IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>The device's web cookies (the browser's and web views'), by site.</summary>
    public class CookieManager : Java.Lang.Object
    {
        System.Net.CookieContainer _cookies = new System.Net.CookieContainer();

        CookieManager() { }

        public static CookieManager Instance { get; } = new CookieManager();

        public void SetCookie(string url, string value)
        {
            lock (this)
                _cookies.SetCookies(new Uri(url), value);
        }

        /// <summary>The cookies for the URL as a Cookie header value, or null.</summary>
        public string GetCookie(string url)
        {
            lock (this)
            {
                var header = _cookies.GetCookieHeader(new Uri(url));
                return header.Length == 0 ? null : header;
            }
        }

        public bool HasCookies()
        {
            lock (this)
                return _cookies.Count > 0;
        }

        /// <summary>Removes them all; the callback (if any) gets true when there were some.</summary>
        public void RemoveAllCookies(IValueCallback callback)
        {
            bool had;
            lock (this)
            {
                had = _cookies.Count > 0;
                _cookies = new System.Net.CookieContainer();
            }
            callback?.OnReceiveValue(new BooleanValue(had));
        }

        /// <summary>Cookies are kept in memory: nothing to write.</summary>
        public void Flush() { }

        sealed class BooleanValue : Java.Lang.Object
        {
            readonly bool _value;
            public BooleanValue(bool value) { _value = value; }
            public override string ToString() => _value ? "true" : "false";
        }
    }

    public class MimeTypeMap : Java.Lang.Object
    {
        static readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["pdf"] = "application/pdf", ["txt"] = "text/plain", ["html"] = "text/html", ["htm"] = "text/html",
            ["xml"] = "text/xml", ["csv"] = "text/comma-separated-values", ["json"] = "application/json",
            ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["bmp"] = "image/bmp",
            ["doc"] = "application/msword", ["docx"] = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            ["xls"] = "application/vnd.ms-excel", ["xlsx"] = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            ["ppt"] = "application/vnd.ms-powerpoint", ["pptx"] = "application/vnd.openxmlformats-officedocument.presentationml.presentation",
            ["zip"] = "application/zip", ["mp4"] = "video/mp4", ["mp3"] = "audio/mpeg",
        };

        MimeTypeMap() { }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The MIME type of an extension given without its dot, or null.</summary>
        public string GetMimeTypeFromExtension(string extension) =>
            extension != null && Types.TryGetValue(extension, out var type) ? type : null;
    }
}
