// Stand-in for the third-party AltSDK2 2-D drawing library: the drawing surface and its transform matrix. Plain: nothing is rasterised, but the transform, the clip and the measured text sizes are computed.
using System;
using AltSDK2.Runtime.Drawing.Drawing2D;

namespace AltSDK2.Runtime.Drawing.Drawing2D
{
    public enum MatrixOrder { Prepend = 0, Append = 1 }

    /// <summary>
    /// A 2-D affine transform: a point (x, y) goes to (m11 x + m21 y + dx, m12 x + m22 y + dy). As
    /// usual for this kind of matrix, Scale, Translate, Rotate and Multiply prepend their operation
    /// unless told to append it, so the last one added applies first to a point.
    /// </summary>
    public class Matrix
    {
        float m11 = 1, m12, m21, m22 = 1, dx, dy;

        public Matrix() { }
        public Matrix(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            this.m11 = m11; this.m12 = m12; this.m21 = m21; this.m22 = m22; this.dx = dx; this.dy = dy;
        }

        public float[] Elements => new[] { m11, m12, m21, m22, dx, dy };
        public float OffsetX => dx;
        public float OffsetY => dy;
        public bool IsIdentity => m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1 && dx == 0 && dy == 0;
        float determinant => m11 * m22 - m12 * m21;
        public bool IsInvertible => determinant != 0;

        public Matrix Clone() => new Matrix(m11, m12, m21, m22, dx, dy);
        public void Reset() { m11 = 1; m12 = 0; m21 = 0; m22 = 1; dx = 0; dy = 0; }

        // this = a × b, a point being a row vector: b applies after a.
        void product(Matrix a, Matrix b)
        {
            float r11 = a.m11 * b.m11 + a.m12 * b.m21, r12 = a.m11 * b.m12 + a.m12 * b.m22;
            float r21 = a.m21 * b.m11 + a.m22 * b.m21, r22 = a.m21 * b.m12 + a.m22 * b.m22;
            float rdx = a.dx * b.m11 + a.dy * b.m21 + b.dx, rdy = a.dx * b.m12 + a.dy * b.m22 + b.dy;
            m11 = r11; m12 = r12; m21 = r21; m22 = r22; dx = rdx; dy = rdy;
        }

        public void Multiply(Matrix matrix) => Multiply(matrix, MatrixOrder.Prepend);
        public void Multiply(Matrix matrix, MatrixOrder order)
        {
            if (matrix == null) throw new ArgumentNullException(nameof(matrix));
            if (order == MatrixOrder.Prepend) product(matrix.Clone(), Clone()); else product(Clone(), matrix.Clone());
        }

        public void Scale(float scaleX, float scaleY) => Scale(scaleX, scaleY, MatrixOrder.Prepend);
        public void Scale(float scaleX, float scaleY, MatrixOrder order) => Multiply(new Matrix(scaleX, 0, 0, scaleY, 0, 0), order);
        public void Translate(float offsetX, float offsetY) => Translate(offsetX, offsetY, MatrixOrder.Prepend);
        public void Translate(float offsetX, float offsetY, MatrixOrder order) => Multiply(new Matrix(1, 0, 0, 1, offsetX, offsetY), order);
        public void Rotate(float angle) => Rotate(angle, MatrixOrder.Prepend);
        // angle in degrees, clockwise on a surface whose y goes down.
        public void Rotate(float angle, MatrixOrder order)
        {
            double a = angle * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            Multiply(new Matrix(c, s, -s, c, 0, 0), order);
        }

        public void Invert()
        {
            float det = determinant;
            if (det == 0) throw new ArgumentException("Matrix is not invertible.");
            float i11 = m22 / det, i12 = -m12 / det, i21 = -m21 / det, i22 = m11 / det;
            float idx = -(dx * i11 + dy * i21), idy = -(dx * i12 + dy * i22);
            m11 = i11; m12 = i12; m21 = i21; m22 = i22; dx = idx; dy = idy;
        }

        public PointF TransformPoint(PointF p) => new PointF(m11 * p.X + m21 * p.Y + dx, m12 * p.X + m22 * p.Y + dy);
        public void TransformPoints(PointF[] pts)
        {
            for (int i = 0; i < pts.Length; i++) pts[i] = TransformPoint(pts[i]);
        }
        public void TransformPoints(Point[] pts)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                PointF p = TransformPoint(pts[i]);
                pts[i] = new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));
            }
        }

        public override string ToString() => "[" + string.Join(", ", Elements) + "]";
    }
}

namespace AltSDK2.Runtime.Drawing
{
    /// <summary>What a paint handler draws on.</summary>
    public interface IGraphics
    {
        int Width { get; }
        int Height { get; }

        Matrix Transform { get; set; }
        void ResetTransform();

        Rectangle Clip { get; set; }
        void SetClip(Rectangle rect);
        void IntersectClip(Rectangle rect);
        void ResetClip();

        void Clear(Color color);
        void DrawLine(Color color, float x1, float y1, float x2, float y2);
        void DrawLine(Color color, float width, float x1, float y1, float x2, float y2);
        void DrawRectangle(Color color, Rectangle rect);
        void DrawRectangle(Color color, float x, float y, float width, float height);
        void FillRectangle(Color color, Rectangle rect);
        void FillRectangle(Color color, float x, float y, float width, float height);
        void DrawEllipse(Color color, float x, float y, float width, float height);
        void FillEllipse(Color color, float x, float y, float width, float height);
        void DrawArc(Color color, float x, float y, float width, float height, float startAngle, float sweepAngle);
        void DrawPolygon(Color color, PointF[] points);
        void FillPolygon(Color color, PointF[] points);
        void DrawString(string s, Font font, Brush brush, PointF point);
        void DrawString(string s, Font font, Brush brush, Rectangle layout);
        SizeF MeasureString(string s, Font font);
    }

    /// <summary>
    /// The surface handed to a paint handler, Width × Height pixels. Nothing is rasterised; what
    /// callers read back is computed: the transform, the clip (kept in surface pixels and given back
    /// in the coordinates of the current transform, as the bounds of the mapped rectangle) and text
    /// sizes (from the font's glyph width and line height).
    /// </summary>
    public class PaintGraphics : IGraphics
    {
        Matrix transform = new Matrix();
        Rectangle deviceclip;

        public int Width { get; }
        public int Height { get; }

        public PaintGraphics(int width, int height)
        {
            Width = width;
            Height = height;
            deviceclip = surface;
        }

        Rectangle surface => new Rectangle(0, 0, Width, Height);

        public Matrix Transform
        {
            get => transform.Clone();
            set => transform = (value ?? throw new ArgumentNullException(nameof(value))).Clone();
        }
        public void ResetTransform() => transform.Reset();

        // The bounds of r once every corner has gone through m.
        static Rectangle bounds(Matrix m, Rectangle r)
        {
            PointF[] c = { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top), new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom) };
            m.TransformPoints(c);
            float l = c[0].X, t = c[0].Y, ri = c[0].X, b = c[0].Y;
            foreach (PointF p in c)
            {
                l = Math.Min(l, p.X); t = Math.Min(t, p.Y); ri = Math.Max(ri, p.X); b = Math.Max(b, p.Y);
            }
            return Rectangle.FromLTRB((int)Math.Floor(l), (int)Math.Floor(t), (int)Math.Ceiling(ri), (int)Math.Ceiling(b));
        }

        Rectangle todevice(Rectangle r) => bounds(transform, r);

        public Rectangle Clip
        {
            get
            {
                if (!transform.IsInvertible) return Rectangle.Empty;
                Matrix inverse = transform.Clone();
                inverse.Invert();
                return bounds(inverse, deviceclip);
            }
            set => SetClip(value);
        }

        public void SetClip(Rectangle rect) => deviceclip = Rectangle.Intersect(todevice(rect), surface);
        public void IntersectClip(Rectangle rect) => deviceclip = Rectangle.Intersect(todevice(rect), deviceclip);
        public void ResetClip() => deviceclip = surface;

        public void Clear(Color color) { }
        public void DrawLine(Color color, float x1, float y1, float x2, float y2) { }
        public void DrawLine(Color color, float width, float x1, float y1, float x2, float y2) { }
        public void DrawRectangle(Color color, Rectangle rect) { }
        public void DrawRectangle(Color color, float x, float y, float width, float height) { }
        public void FillRectangle(Color color, Rectangle rect) { }
        public void FillRectangle(Color color, float x, float y, float width, float height) { }
        public void DrawEllipse(Color color, float x, float y, float width, float height) { }
        public void FillEllipse(Color color, float x, float y, float width, float height) { }
        public void DrawArc(Color color, float x, float y, float width, float height, float startAngle, float sweepAngle) { }
        public void DrawPolygon(Color color, PointF[] points) { if (points == null) throw new ArgumentNullException(nameof(points)); }
        public void FillPolygon(Color color, PointF[] points) { if (points == null) throw new ArgumentNullException(nameof(points)); }

        public void DrawString(string s, Font font, Brush brush, PointF point) => check(font, brush);
        public void DrawString(string s, Font font, Brush brush, Rectangle layout) => check(font, brush);

        static void check(Font font, Brush brush)
        {
            if (font == null) throw new ArgumentNullException(nameof(font));
            if (brush == null) throw new ArgumentNullException(nameof(brush));
        }

        // Width of the longest line times the glyph width, and one line height per line; an
        // empty string measures 0 × 0.
        public SizeF MeasureString(string s, Font font)
        {
            if (font == null) throw new ArgumentNullException(nameof(font));
            if (string.IsNullOrEmpty(s)) return new SizeF(0, 0);
            string[] lines = s.Replace("\r\n", "\n").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            return new SizeF(longest * font.CharWidth, lines.Length * font.Height);
        }
    }
}
