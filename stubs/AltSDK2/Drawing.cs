// Stand-in for the third-party AltSDK2 2-D drawing library: the value types (points, sizes, rectangles, colours, fonts, brushes).
using System;

namespace AltSDK2.Runtime.Drawing
{
    /// <summary>An integer point.</summary>
    public struct Point : IEquatable<Point>
    {
        public int X { get; set; }
        public int Y { get; set; }

        public Point(int x, int y) { X = x; Y = y; }

        public static readonly Point Empty = new Point(0, 0);
        public static Point One => new Point(1, 1);
        public bool IsEmpty => X == 0 && Y == 0;

        public void Offset(int dx, int dy) { X += dx; Y += dy; }

        public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y);
        public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(Point a, Point b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point a, Point b) => !(a == b);
        // Every integer point is also a float point.
        public static implicit operator PointF(Point p) => new PointF(p.X, p.Y);

        public bool Equals(Point o) => this == o;
        public override bool Equals(object o) => o is Point p && this == p;
        public override int GetHashCode() => X * 397 ^ Y;
        public override string ToString() => "{X=" + X + ",Y=" + Y + "}";
    }

    /// <summary>A float point.</summary>
    public struct PointF : IEquatable<PointF>
    {
        public float X { get; set; }
        public float Y { get; set; }

        public PointF(float x, float y) { X = x; Y = y; }

        public static readonly PointF Empty = new PointF(0, 0);
        public bool IsEmpty => X == 0 && Y == 0;

        public static PointF operator +(PointF a, PointF b) => new PointF(a.X + b.X, a.Y + b.Y);
        public static PointF operator -(PointF a, PointF b) => new PointF(a.X - b.X, a.Y - b.Y);
        public static bool operator ==(PointF a, PointF b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(PointF a, PointF b) => !(a == b);

        public bool Equals(PointF o) => this == o;
        public override bool Equals(object o) => o is PointF p && this == p;
        public override int GetHashCode() => X.GetHashCode() * 397 ^ Y.GetHashCode();
        public override string ToString() => "{X=" + X + ",Y=" + Y + "}";
    }

    /// <summary>An integer size.</summary>
    public struct Size
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public Size(int width, int height) { Width = width; Height = height; }
        public bool IsEmpty => Width == 0 && Height == 0;
        public override string ToString() => "{Width=" + Width + ", Height=" + Height + "}";
    }

    /// <summary>A float size, as MeasureString returns it.</summary>
    public struct SizeF
    {
        public float Width { get; set; }
        public float Height { get; set; }
        public SizeF(float width, float height) { Width = width; Height = height; }
        public bool IsEmpty => Width == 0 && Height == 0;
        public Size ToSize() => new Size((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
        public override string ToString() => "{Width=" + Width + ", Height=" + Height + "}";
    }

    /// <summary>
    /// An integer rectangle built from its corner and size. Each edge can also be set on its own:
    /// setting Left or Top keeps the opposite edge where it was, setting Right or Bottom changes the size.
    /// </summary>
    public struct Rectangle : IEquatable<Rectangle>
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }
        public Rectangle(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height) { }

        public static readonly Rectangle Empty = new Rectangle();
        public static Rectangle FromLTRB(int left, int top, int right, int bottom) => new Rectangle(left, top, right - left, bottom - top);

        public int Left { get => X; set { Width += X - value; X = value; } }
        public int Top { get => Y; set { Height += Y - value; Y = value; } }
        public int Right { get => X + Width; set => Width = value - X; }
        public int Bottom { get => Y + Height; set => Height = value - Y; }

        public Point Location { get => new Point(X, Y); set { X = value.X; Y = value.Y; } }
        public Size Size { get => new Size(Width, Height); set { Width = value.Width; Height = value.Height; } }
        public bool IsEmpty => Width <= 0 || Height <= 0;

        public bool Contains(int x, int y) => x >= X && x < Right && y >= Y && y < Bottom;
        public bool Contains(Point p) => Contains(p.X, p.Y);
        public bool Contains(Rectangle r) => r.X >= X && r.Right <= Right && r.Y >= Y && r.Bottom <= Bottom;
        public bool IsPointInRect(Point p) => Contains(p);

        public bool IntersectsWith(Rectangle r) => r.X < Right && X < r.Right && r.Y < Bottom && Y < r.Bottom;

        // The overlap of a and b, or Empty when they do not overlap.
        public static Rectangle Intersect(Rectangle a, Rectangle b)
        {
            int l = Math.Max(a.X, b.X), t = Math.Max(a.Y, b.Y);
            int r = Math.Min(a.Right, b.Right), bo = Math.Min(a.Bottom, b.Bottom);
            return (r >= l && bo >= t) ? FromLTRB(l, t, r, bo) : Empty;
        }
        public void Intersect(Rectangle r) => this = Intersect(this, r);

        public static Rectangle Union(Rectangle a, Rectangle b) =>
            FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.Right, b.Right), Math.Max(a.Bottom, b.Bottom));

        // Grows every side by dx and dy, so the size grows by twice each.
        public void Inflate(int dx, int dy) { X -= dx; Y -= dy; Width += 2 * dx; Height += 2 * dy; }
        public static Rectangle Inflate(Rectangle r, int dx, int dy) { r.Inflate(dx, dy); return r; }
        public void Offset(int dx, int dy) { X += dx; Y += dy; }
        public void Offset(Point p) => Offset(p.X, p.Y);

        public static bool operator ==(Rectangle a, Rectangle b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(Rectangle a, Rectangle b) => !(a == b);
        public bool Equals(Rectangle o) => this == o;
        public override bool Equals(object o) => o is Rectangle r && this == r;
        public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
        public override string ToString() => "{X=" + X + ",Y=" + Y + ",Width=" + Width + ",Height=" + Height + "}";
    }

    /// <summary>A colour with channels from 0 to 1.</summary>
    public struct Color : IEquatable<Color>
    {
        public float A { get; }
        public float R { get; }
        public float G { get; }
        public float B { get; }

        Color(double a, double r, double g, double b) { A = clamp(a); R = clamp(r); G = clamp(g); B = clamp(b); }
        static float clamp(double v) => (float)(v < 0 ? 0 : v > 1 ? 1 : v);

        // Channels from 0 to 1; values outside are clamped.
        public static Color FromArgb(double a, double r, double g, double b) => new Color(a, r, g, b);
        // Channels from 0 to 255.
        public static Color FromArgb(int a, int r, int g, int b) => new Color(a / 255.0, r / 255.0, g / 255.0, b / 255.0);
        static Color rgb(int r, int g, int b) => FromArgb(255, r, g, b);

        public static Color Transparent => FromArgb(0, 0, 0, 0);
        public static Color Black => rgb(0, 0, 0);
        public static Color White => rgb(255, 255, 255);
        public static Color Red => rgb(255, 0, 0);
        public static Color Blue => rgb(0, 0, 255);
        public static Color Yellow => rgb(255, 255, 0);
        public static Color LightBlue => rgb(173, 216, 230);

        public static bool operator ==(Color a, Color b) => a.A == b.A && a.R == b.R && a.G == b.G && a.B == b.B;
        public static bool operator !=(Color a, Color b) => !(a == b);
        public bool Equals(Color o) => this == o;
        public override bool Equals(object o) => o is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(A, R, G, B);
        public override string ToString() => "Color [A=" + A + ", R=" + R + ", G=" + G + ", B=" + B + "]";
    }

    /// <summary>What fills text and shapes: here always one colour.</summary>
    public class Brush
    {
        public Color Color { get; set; }
        public Brush(Color color) { Color = color; }
    }

    /// <summary>Ready-made brushes of the named colours.</summary>
    public static class Brushes
    {
        public static Brush Black => new Brush(Color.Black);
        public static Brush White => new Brush(Color.White);
        public static Brush Red => new Brush(Color.Red);
        public static Brush Blue => new Brush(Color.Blue);
        public static Brush Yellow => new Brush(Color.Yellow);
    }

    /// <summary>
    /// A font by family name and size in pixels. Every glyph is taken as CharWidth wide (0.6 of the
    /// size) and every line as Height tall (1.2 of the size); MeasureString works from these.
    /// </summary>
    public class Font
    {
        public string Name { get; }
        public float Size { get; }

        public Font(string familyName, float emSize)
        {
            if (emSize <= 0) throw new ArgumentException("Font size must be greater than zero", nameof(emSize));
            Name = familyName;
            Size = emSize;
        }

        public float CharWidth => Size * 0.6f;
        public int Height => (int)Math.Ceiling(Size * 1.2f);
    }
}
