// Stand-in for the Android platform (Mono.Android): Android.Graphics. A Bitmap is its size (decoded from
// the PNG, JPEG, GIF or BMP header) without pixels; a Canvas records the drawing calls made on it.
// Android.Text lays text out with Roboto's average metrics (advance 0.55 em, line height 1.17 em).
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentException("width and height must be > 0");
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public bool IsRecycled { get; private set; }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            if (src.IsRecycled)
                throw new InvalidOperationException("Can't call CreateScaledBitmap on a recycled bitmap");
            return new Bitmap(dstWidth, dstHeight);
        }

        public void Recycle() => IsRecycled = true;
    }

    public static class BitmapFactory
    {
        /// <summary>The image's size read from its header, or null when it is not a PNG, JPEG, GIF or BMP image.</summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            if (stream == null)
                return null;
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var b = ms.ToArray();
            return DecodeByteArray(b, 0, b.Length);
        }

        public static Bitmap DecodeFile(string pathName) =>
            File.Exists(pathName) ? DecodeByteArray(File.ReadAllBytes(pathName), 0, (int)new FileInfo(pathName).Length) : null;

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var b = new ArraySegment<byte>(data, offset, length);
            int Be16(int i) => b[i] << 8 | b[i + 1];
            int Le16(int i) => b[i + 1] << 8 | b[i];
            int Be32(int i) => Be16(i) << 16 | Be16(i + 2);
            int Le32(int i) => Le16(i + 2) << 16 | Le16(i);

            if (b.Count >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return Make(Be32(16), Be32(20));
            if (b.Count >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
                return Make(Le16(6), Le16(8));
            if (b.Count >= 26 && b[0] == 'B' && b[1] == 'M')
                return Make(Le32(18), Math.Abs(Le32(22)));
            if (b.Count >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                var i = 2;
                while (i + 9 < b.Count && b[i] == 0xFF)
                {
                    var marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return Make(Be16(i + 7), Be16(i + 5));
                    i += 2 + Be16(i + 2);
                }
            }
            return null;
        }

        static Bitmap Make(int width, int height) => width > 0 && height > 0 ? new Bitmap(width, height) : null;
    }

    public sealed class Canvas : Java.Lang.Object
    {
        readonly List<string> _operations = new List<string>();

        public Canvas(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public Canvas(Bitmap bitmap) : this(bitmap.Width, bitmap.Height) { }

        public int Width { get; }

        public int Height { get; }

        /// <summary>The drawing calls made, in order.</summary>
        public IReadOnlyList<string> Operations => _operations;

        public void DrawRect(float left, float top, float right, float bottom, Paint paint) =>
            _operations.Add($"DrawRect({left}, {top}, {right}, {bottom}, {paint})");

        public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) =>
            _operations.Add($"DrawLine({startX}, {startY}, {stopX}, {stopY}, {paint})");

        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) =>
            _operations.Add($"DrawArc({oval}, {startAngle}, {sweepAngle}, {useCenter}, {paint})");
    }

    public class Paint : Java.Lang.Object
    {
        Style _style = Style.Fill;

        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public Cap StrokeCap { get; set; } = Cap.Butt;
        public float TextSize { get; set; } = 12f;
        public Typeface Typeface { get; private set; } = Typeface.Default;

        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface ?? Typeface.Default;

        public void SetStyle(Style style) => _style = style;

        public Style GetStyle() => _style;

        public override string ToString() => $"{_style} {Color} {StrokeWidth}";

        /// <summary>Java enum Paint.Style.</summary>
        public sealed class Style : Java.Lang.Object
        {
            readonly string _name;

            Style(string name) { _name = name; }

            public static Style Fill { get; } = new Style("FILL");
            public static Style Stroke { get; } = new Style("STROKE");
            public static Style FillAndStroke { get; } = new Style("FILL_AND_STROKE");

            public override string ToString() => _name;
        }

        /// <summary>Java enum Paint.Cap.</summary>
        public sealed class Cap : Java.Lang.Object
        {
            readonly string _name;

            Cap(string name) { _name = name; }

            public static Cap Butt { get; } = new Cap("BUTT");
            public static Cap Round { get; } = new Cap("ROUND");
            public static Cap Square { get; } = new Cap("SQUARE");

            public override string ToString() => _name;
        }
    }

    public class RectF : Java.Lang.Object
    {
        public float Left, Top, Right, Bottom;

        public void Set(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public override string ToString() => $"RectF({Left}, {Top}, {Right}, {Bottom})";
    }

    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public int ToArgb() => A << 24 | R << 16 | G << 8 | B;

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldItalic = 3,
    }

    public sealed class Typeface : Java.Lang.Object
    {
        Typeface(string family, TypefaceStyle style)
        {
            Family = family;
            Style = style;
        }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        public string Family { get; }

        public TypefaceStyle Style { get; }

        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface((family ?? Default).Family, style);

        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface(familyName ?? Default.Family, style);
    }
}

namespace Android.Text
{
    public class TextPaint : Android.Graphics.Paint
    {
    }

    public abstract class Layout : Java.Lang.Object
    {
        /// <summary>Java enum Layout.Alignment.</summary>
        public sealed class Alignment : Java.Lang.Object
        {
            Alignment() { }

            public static Alignment AlignNormal { get; } = new Alignment();
            public static Alignment AlignOpposite { get; } = new Alignment();
            public static Alignment AlignCenter { get; } = new Alignment();
        }

        public abstract int LineCount { get; }

        public abstract int Height { get; }
    }

    /// <summary>Text broken into lines at spaces (words wider than the width are cut) to fit the width in pixels.</summary>
    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad)
        {
            var advance = paint.TextSize * 0.55f;
            var perLine = Math.Max(1, (int)(width / advance));
            int lines = 0;
            foreach (var paragraph in (source ?? "").Split('\n'))
            {
                int used = -1;
                lines++;
                foreach (var word in paragraph.Split(' '))
                {
                    var length = word.Length;
                    if (used >= 0 && used + 1 + length <= perLine)
                    {
                        used += 1 + length;
                        continue;
                    }
                    if (used >= 0)
                        lines++;
                    lines += (Math.Max(length, 1) - 1) / perLine;
                    used = length - (Math.Max(length, 1) - 1) / perLine * perLine;
                }
            }
            LineCount = lines;
            var lineHeight = (float)Math.Ceiling(paint.TextSize * 1.17f);
            Height = (int)Math.Round(lines * lineHeight * spacingmult + (lines - 1) * spacingadd);
        }

        public override int LineCount { get; }

        public override int Height { get; }
    }
}
