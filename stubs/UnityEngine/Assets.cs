// Stand-in for the Unity engine: the asset types (textures with real pixels and PNG, render textures, sprites, materials, shaders, fonts) and UnityException. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20, RG16 = 62, R8 = 63 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGB64 = 10, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16, ARGBInt = 17, RGInt = 18, RInt = 19, BGRA32 = 20 }
    public enum RenderTextureReadWrite { Default = 0, Linear = 1, sRGB = 2 }
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get => wrapModeU; set { wrapModeU = value; wrapModeV = value; wrapModeW = value; } }
        public TextureWrapMode wrapModeU { get; set; }
        public TextureWrapMode wrapModeV { get; set; }
        public TextureWrapMode wrapModeW { get; set; }
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }
        public virtual bool isReadable => true;
        public virtual int mipmapCount => 1;
        public Vector2 texelSize => new Vector2(1f / width, 1f / height);
        public uint updateCount { get; internal set; }
        /// <summary>
        /// Returns IntPtr.Zero in this stub, unlike Unity, which returns the native graphics API
        /// texture resource.
        /// </summary>
        public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
        public void IncrementUpdateCount() => updateCount++;
    }

    /// <summary>A texture whose pixels are kept in memory, bottom row first as in the engine.</summary>
    public class Texture2D : Texture
    {
        int w, h, ownid;
        Color[] px;
        bool readable = true;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) { ownid = instanceid; init(width, height, textureFormat, mipChain); }
        public Texture2D(int width, int height, TextureFormat textureFormat, int mipCount, bool linear) : this(width, height, textureFormat, mipCount != 1, linear) { }

        void init(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture dimensions must not be negative");
            w = width; h = height; format = textureFormat; hasmips = mipChain;
            px = new Color[w * h];
            // the engine leaves a new texture's contents undefined; in practice they show as this light grey
            Color fill = new Color32(205, 205, 205, 205);
            for (int i = 0; i < px.Length; i++) px[i] = fill;
        }

        bool hasmips;
        public override int width { get => w; set => Reinitialize(value, h); }
        public override int height { get => h; set => Reinitialize(w, value); }
        public TextureFormat format { get; private set; }
        public override bool isReadable => readable;
        public override int mipmapCount => hasmips ? 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(w, h)), 2)) : 1;
        /// <summary>
        /// Builds a new 4x4 texture on every access in this stub, whereas Unity hands back one
        /// shared built-in texture each time.
        /// </summary>
        public static Texture2D whiteTexture => solid(Color.white);
        public static Texture2D blackTexture => solid(Color.black);
        public static Texture2D redTexture => solid(Color.red);
        public static Texture2D grayTexture => solid(Color.gray);
        public static Texture2D normalTexture => solid(new Color(0.5f, 0.5f, 1f, 0.5f));

        static Texture2D solid(Color c) { var t = new Texture2D(4, 4); t.SetPixels(Enumerable.Repeat(c, 16).ToArray()); return t; }

        // Object.Instantiate copies memberwise and then sets the name: the copy takes its own pixels here.
        public override string name { get => base.name; set { own(); base.name = value; } }
        void own() { if (ownid != instanceid) { ownid = instanceid; px = (Color[])px.Clone(); } }

        // Stores a colour as the texture's format holds it.
        Color store(Color c)
        {
            switch (format)
            {
                case TextureFormat.RHalf: case TextureFormat.RGHalf: case TextureFormat.RGBAHalf:
                case TextureFormat.RFloat: case TextureFormat.RGFloat: case TextureFormat.RGBAFloat: return c;
                case TextureFormat.RGB24: case TextureFormat.RGB565: c.a = 1f; break;
                case TextureFormat.Alpha8: c = new Color(1f, 1f, 1f, c.a); break;
                case TextureFormat.R8: case TextureFormat.R16: c = new Color(c.r, 0f, 0f, 1f); break;
                case TextureFormat.RG16: c = new Color(c.r, c.g, 0f, 1f); break;
            }
            return (Color)(Color32)c;
        }

        int wrap(int v, int size, TextureWrapMode mode)
        {
            if (size <= 0) return 0;
            switch (mode)
            {
                case TextureWrapMode.Clamp: return v < 0 ? 0 : v >= size ? size - 1 : v;
                case TextureWrapMode.Mirror: { int p = ((v % (2 * size)) + 2 * size) % (2 * size); return p < size ? p : 2 * size - 1 - p; }
                case TextureWrapMode.MirrorOnce: { int a = v < 0 ? -v - 1 : v; return a >= size ? size - 1 : a; }
                default: return ((v % size) + size) % size;
            }
        }

        /// <summary>
        /// This stub never checks the readable flag that Apply(…, true) clears, while Unity throws
        /// a UnityException when reading pixels from a texture that is not readable.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            return px[wrap(y, h, wrapModeV) * w + wrap(x, w, wrapModeU)];
        }

        /// <summary>
        /// mipLevel is ignored in this stub and level 0 is always read, unlike Unity, which reads
        /// the given mip level.
        /// </summary>
        public Color GetPixel(int x, int y, int mipLevel) => GetPixel(x, y);

        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.LerpUnclamped(a, b, ty);
        }

        public Color GetPixelBilinear(float u, float v, int mipLevel) => GetPixelBilinear(u, v);

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= w || y >= h) return;
            own();
            px[y * w + x] = store(color);
        }

        /// <summary>
        /// mipLevel is ignored in this stub and level 0 is always written, unlike Unity, which
        /// writes the given mip level.
        /// </summary>
        public void SetPixel(int x, int y, Color color, int mipLevel) => SetPixel(x, y, color);

        public Color[] GetPixels() => (Color[])px.Clone();
        /// <summary>
        /// miplevel is ignored in this stub and the full-size level is returned, unlike Unity,
        /// which returns the given mip level.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) Array.Copy(px, (y + j) * w + x, r, j * blockWidth, blockWidth);
            return r;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel) => GetPixels(x, y, blockWidth, blockHeight);

        public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
        /// <summary>
        /// miplevel is ignored in this stub and the full-size level is written, unlike Unity, which
        /// writes the given mip level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel) => SetPixels(x, y, blockWidth, blockHeight, colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
                throw new ArgumentException("Texture rectangle is out of bounds");
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            own();
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) px[(y + j) * w + x + i] = store(colors[j * blockWidth + i]);
        }

        public Color32[] GetPixels32() => px.Select(c => (Color32)c).ToArray();
        public Color32[] GetPixels32(int miplevel) => GetPixels32();
        public void SetPixels32(Color32[] colors) => SetPixels(0, 0, w, h, colors?.Select(c => (Color)c).ToArray());
        public void SetPixels32(Color32[] colors, int miplevel) => SetPixels32(colors);
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) => SetPixels(x, y, blockWidth, blockHeight, colors?.Select(c => (Color)c).ToArray());
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors, int miplevel) => SetPixels32(x, y, blockWidth, blockHeight, colors);

        public void Apply() => Apply(true, false);
        public void Apply(bool updateMipmaps) => Apply(updateMipmaps, false);
        /// <summary>
        /// Nothing is uploaded and no mipmaps are generated in this stub, so updateMipmaps has no
        /// effect; Unity copies the changed pixels to the GPU here.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { updateCount++; if (makeNoLongerReadable) readable = false; }

        public bool Reinitialize(int width, int height) => Reinitialize(width, height, format, hasmips);
        public bool Reinitialize(int width, int height, TextureFormat format, bool hasMipMap) { init(width, height, format, hasMipMap); ownid = instanceid; return true; }
        public bool Resize(int width, int height) => Reinitialize(width, height);
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) => Reinitialize(width, height, format, hasMipMap);

        // Copies from RenderTexture.active, the lower-left corner of source landing at (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            own();
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            for (int j = 0; j < sh; j++)
                for (int i = 0; i < sw; i++)
                {
                    int dx = destX + i, dy = destY + j;
                    if (dx < 0 || dy < 0 || dx >= w || dy >= h) continue;
                    Color c = rt != null ? rt.pixel(sx + i, sy + j) : Color.black;
                    px[dy * w + dx] = store(c);
                }
        }

        /// <summary>
        /// Always 4 bytes a pixel in RGBA order for the top mip only in this stub, whatever the
        /// format, unlike Unity, which returns the data in the texture's own format with all its
        /// mip levels.
        /// </summary>
        public byte[] GetRawTextureData()
        {
            byte[] b = new byte[px.Length * 4];
            for (int i = 0; i < px.Length; i++) { Color32 c = px[i]; b[i * 4] = c.r; b[i * 4 + 1] = c.g; b[i * 4 + 2] = c.b; b[i * 4 + 3] = c.a; }
            return b;
        }

        // Raw data is read as RGBA, 4 bytes a pixel.
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null || data.Length < px.Length * 4) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            own();
            for (int i = 0; i < px.Length; i++) px[i] = store(new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]));
        }

        // The engine has these as ImageConversion extension methods; as instance methods they also serve code without the using.
        public bool LoadImage(byte[] data) => ImageConversion.LoadImage(this, data, false);
        public bool LoadImage(byte[] data, bool markNonReadable) => ImageConversion.LoadImage(this, data, markNonReadable);
        public byte[] EncodeToPNG() => encodepng();

        // PNG decoding and encoding (see Png below).
        internal bool loadpng(byte[] data)
        {
            // Only PNG is decoded in this stub, so JPG data gives false, whereas Unity's LoadImage
            // also decodes JPG.
            if (!Png.decode(data, out int pw, out int ph, out Color32[] pixels)) return false;
            init(pw, ph, TextureFormat.ARGB32, hasmips);
            for (int i = 0; i < pixels.Length; i++) px[i] = pixels[i];
            ownid = instanceid;
            updateCount++;
            return true;
        }

        internal byte[] encodepng() => Png.encode(w, h, GetPixels32());
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => LoadImage(tex, data, false);
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (tex == null) throw new NullReferenceException();
            if (data == null || !tex.loadpng(data)) return false;
            if (markNonReadable) tex.Apply(false, true);
            return true;
        }
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.encodepng();
    }

    // PNG of 8-bit samples, not interlaced: greyscale, RGB, palette, grey+alpha and RGBA.
    static class Png
    {
        static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static uint[] crctable;

        static uint crc(byte[] b, int start, int count)
        {
            if (crctable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; t[n] = c; }
                crctable = t;
            }
            uint r = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++) r = crctable[(r ^ b[i]) & 0xFF] ^ (r >> 8);
            return r ^ 0xFFFFFFFFu;
        }

        static int be32(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

        public static bool decode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = height = 0; pixels = null;
            try
            {
                if (data.Length < 8 || !data.Take(8).SequenceEqual(signature)) return false;
                int pos = 8, bitdepth = 0, colortype = -1, interlace = 0;
                byte[] palette = null, trns = null;
                var idat = new MemoryStream();
                bool end = false;
                while (!end && pos + 8 <= data.Length)
                {
                    int len = be32(data, pos);
                    string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                    int body = pos + 8;
                    if (len < 0 || body + len > data.Length) return false;
                    switch (type)
                    {
                        case "IHDR":
                            width = be32(data, body); height = be32(data, body + 4);
                            bitdepth = data[body + 8]; colortype = data[body + 9]; interlace = data[body + 12];
                            break;
                        case "PLTE": palette = new byte[len]; Array.Copy(data, body, palette, 0, len); break;
                        case "tRNS": trns = new byte[len]; Array.Copy(data, body, trns, 0, len); break;
                        case "IDAT": idat.Write(data, body, len); break;
                        case "IEND": end = true; break;
                    }
                    pos = body + len + 4;
                }
                if (width <= 0 || height <= 0 || bitdepth != 8 || interlace != 0) return false;
                int channels;
                switch (colortype) { case 0: channels = 1; break; case 2: channels = 3; break; case 3: channels = 1; break; case 4: channels = 2; break; case 6: channels = 4; break; default: return false; }
                if (colortype == 3 && palette == null) return false;
                int stride = width * channels;
                byte[] raw = new byte[(stride + 1) * height];
                idat.Position = 0;
                using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                {
                    int got = 0, n;
                    while (got < raw.Length && (n = z.Read(raw, got, raw.Length - got)) > 0) got += n;
                    if (got < raw.Length) return false;
                }
                byte[] prev = new byte[stride], cur = new byte[stride];
                pixels = new Color32[width * height];
                for (int y = 0; y < height; y++)
                {
                    int f = raw[y * (stride + 1)];
                    Array.Copy(raw, y * (stride + 1) + 1, cur, 0, stride);
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                        switch (f)
                        {
                            case 0: break;
                            case 1: cur[i] += (byte)a; break;
                            case 2: cur[i] += (byte)b; break;
                            case 3: cur[i] += (byte)((a + b) / 2); break;
                            case 4:
                                int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                                cur[i] += (byte)(pa <= pb && pa <= pc ? a : pb <= pc ? b : c);
                                break;
                            default: return false;
                        }
                    }
                    int row = (height - 1 - y) * width;
                    for (int x = 0; x < width; x++)
                    {
                        int o = x * channels;
                        Color32 col;
                        switch (colortype)
                        {
                            case 0: col = new Color32(cur[o], cur[o], cur[o], 255); break;
                            case 2: col = new Color32(cur[o], cur[o + 1], cur[o + 2], 255); break;
                            case 3:
                                int k = cur[o];
                                if (k * 3 + 2 >= palette.Length) return false;
                                col = new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255);
                                break;
                            case 4: col = new Color32(cur[o], cur[o], cur[o], cur[o + 1]); break;
                            default: col = new Color32(cur[o], cur[o + 1], cur[o + 2], cur[o + 3]); break;
                        }
                        pixels[row + x] = col;
                    }
                    var t = prev; prev = cur; cur = t;
                }
                return true;
            }
            catch (Exception) { pixels = null; width = height = 0; return false; }
        }

        public static byte[] encode(int width, int height, Color32[] pixels)
        {
            byte[] raw = new byte[(width * 4 + 1) * height];
            for (int y = 0; y < height; y++)
            {
                int o = y * (width * 4 + 1), row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[row + x];
                    raw[o + 1 + x * 4] = c.r; raw[o + 2 + x * 4] = c.g; raw[o + 3 + x * 4] = c.b; raw[o + 4 + x * 4] = c.a;
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(signature, 0, 8);
            byte[] ihdr = new byte[13];
            put32(ihdr, 0, width); put32(ihdr, 4, height);
            ihdr[8] = 8; ihdr[9] = 6;
            chunk(png, "IHDR", ihdr);
            chunk(png, "IDAT", packed.ToArray());
            chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void put32(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

        static void chunk(Stream s, string type, byte[] body)
        {
            byte[] b = new byte[body.Length + 12];
            put32(b, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Array.Copy(body, 0, b, 8, body.Length);
            put32(b, 8 + body.Length, (int)crc(b, 4, body.Length + 4));
            s.Write(b, 0, b.Length);
        }
    }

    /// <summary>A render target; its pixels are kept so that Graphics.Blit and Texture2D.ReadPixels carry them (cameras draw nothing into it).</summary>
    public class RenderTexture : Texture
    {
        int w, h, ownid;
        Color[] px;
        static readonly List<RenderTexture> pool = new List<RenderTexture>();

        // Object.Instantiate copies memberwise and then sets the name: the copy takes its own pixels here.
        public override string name { get => base.name; set { if (ownid != instanceid) { ownid = instanceid; px = (Color[])px.Clone(); } base.name = value; } }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) { ownid = instanceid; w = width; h = height; this.depth = depth; this.format = format; px = new Color[w * h]; }
        public RenderTexture(RenderTexture textureToCopy) : this(textureToCopy.width, textureToCopy.height, textureToCopy.depth, textureToCopy.format) { }

        public override int width { get => w; set { w = value; px = new Color[w * h]; } }
        public override int height { get => h; set { h = value; px = new Color[w * h]; } }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;
        public bool enableRandomWrite { get; set; }
        public bool sRGB => format != RenderTextureFormat.ARGBFloat && format != RenderTextureFormat.ARGBHalf;
        public static RenderTexture active { get; set; }

        /// <summary>
        /// No GPU resource is allocated in this stub; only the flag read by IsCreated changes.
        /// </summary>
        public bool Create() { created = true; return true; }
        public void Release() { created = false; }
        public bool IsCreated() => created;
        /// <summary>
        /// Does nothing in this stub.
        /// </summary>
        public void DiscardContents() { }
        bool created;

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            RenderTexture rt = pool.FirstOrDefault(r => r.w == width && r.h == height && r.format == format && !IsNull(r));
            if (rt != null) { pool.Remove(rt); return rt; }
            return new RenderTexture(width, height, depthBuffer, format);
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !pool.Contains(temp)) pool.Add(temp); }

        internal Color pixel(int x, int y) => x < 0 || y < 0 || x >= w || y >= h ? Color.black : px[y * w + x];
        internal void fill(Func<float, float, Color> sample)
        {
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++) px[y * w + x] = sample((x + 0.5f) / w, (y + 0.5f) / h);
        }
        internal Color sample(float u, float v) => w == 0 || h == 0 ? Color.black : pixel(Math.Min(w - 1, (int)(u * w)), Math.Min(h - 1, (int)(v * h)));
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public Rect textureRect => rect;
        public Vector2 textureRectOffset => Vector2.zero;
        public Vector2 pivot { get; internal set; }
        public float pixelsPerUnit { get; internal set; } = 100f;
        public Vector4 border { get; internal set; }
        public bool packed => false;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0.2f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero, false);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero, false);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero, false);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero, false);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, border, false);

        // pivot is given relative to the rect (0..1) and kept in pixels, as the engine reports it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border, bool generateFallbackPhysicsShape)
        {
            if (texture == null) return null;
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        // the same shader object for the same name, as the engine gives
        public static Shader Find(string name)
        {
            if (name == null) return null;
            // Any name gives a shader in this stub, unlike Unity, which returns null when no
            // shader of that name exists.
            lock (found) { if (!found.TryGetValue(name, out Shader s) || IsNull(s)) found[name] = s = new Shader { name = name }; return s; }
        }
        /// <summary>
        /// Always true in this stub, unlike Unity, which reports whether the shader runs on the
        /// current hardware.
        /// </summary>
        public bool isSupported => true;
        /// <summary>
        /// Fixed at 2000 in this stub, unlike Unity, which returns the queue the shader declares.
        /// </summary>
        public int renderQueue => 2000;
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        public int maximumLOD { get; set; } = int.MaxValue;

        public static int PropertyToID(string name)
        {
            lock (ids) { if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1; return id; }
        }

        internal static string IDToName(int id) { lock (ids) return ids.FirstOrDefault(p => p.Value == id).Key; }

        public static void SetGlobalFloat(string name, float value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalColor(string name, Color value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalVector(string name, Vector4 value) => globals[PropertyToID(name)] = value;
        public static void SetGlobalTexture(string name, Texture value) => globals[PropertyToID(name)] = value;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(PropertyToID(name), out object v) && v is float f ? f : 0f;
        /// <summary>
        /// Both keyword methods do nothing in this stub, unlike Unity, which turns a global shader
        /// keyword on or off.
        /// </summary>
        public static void EnableKeyword(string keyword) { }
        public static void DisableKeyword(string keyword) { }
    }

    /// <summary>Holds its properties by name; "_Color" is color and "_MainTex" mainTexture, as in the standard shaders.</summary>
    public class Material : Object
    {
        // properties and keywords are replaced, not changed in place, so that memberwise copies never share changes
        Dictionary<string, object> props = new Dictionary<string, object>();
        HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            shader = source.shader; props = new Dictionary<string, object>(source.props); keywords = new HashSet<string>(source.keywords);
            renderQueue = source.renderQueue; name = source.name;
        }

        static Material fallback;
        /// <summary>Stand-in: the engine's shared "Default-Material" (Standard shader), for GameObject.CreatePrimitive.</summary>
        internal static Material defaultmaterial => IsNull(fallback) ? fallback = new Material(Shader.Find("Standard")) { name = "Default-Material" } : fallback;

        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public int renderQueue { get; set; } = -1;
        public bool enableInstancing { get; set; }
        public bool doubleSidedGI { get; set; }
        public MaterialGlobalIlluminationFlags globalIlluminationFlags { get; set; } = MaterialGlobalIlluminationFlags.EmissiveIsBlack;
        /// <summary>
        /// Always 1 in this stub, unlike Unity, which counts the passes of the material's shader.
        /// </summary>
        public int passCount => 1;
        public string[] shaderKeywords { get => keywords.ToArray(); set => keywords = new HashSet<string>(value ?? new string[0]); }

        T get<T>(string name, T otherwise) => name != null && props.TryGetValue(name, out object v) && v is T t ? t : otherwise;
        void set(string name, object value) { var p = new Dictionary<string, object>(props); p[name] = value; props = p; }
        static string idname(int id) => Shader.IDToName(id) ?? "#" + id;

        public bool HasProperty(string name) => name == "_Color" || name == "_MainTex" || props.ContainsKey(name);
        public bool HasProperty(int nameID) => HasProperty(idname(nameID));
        public void SetColor(string name, Color value) => set(name, value);
        public void SetColor(int nameID, Color value) => set(idname(nameID), value);
        public Color GetColor(string name) => get(name, name == "_Color" ? Color.white : Color.clear);
        public Color GetColor(int nameID) => GetColor(idname(nameID));
        public void SetFloat(string name, float value) => set(name, value);
        public void SetFloat(int nameID, float value) => set(idname(nameID), value);
        public float GetFloat(string name) => get(name, 0f);
        public float GetFloat(int nameID) => GetFloat(idname(nameID));
        public void SetInt(string name, int value) => set(name, (float)value);
        public void SetInt(int nameID, int value) => set(idname(nameID), (float)value);
        public int GetInt(string name) => (int)GetFloat(name);
        public int GetInt(int nameID) => (int)GetFloat(nameID);
        public void SetInteger(string name, int value) => SetInt(name, value);
        public int GetInteger(string name) => GetInt(name);
        public void SetVector(string name, Vector4 value) => set(name, value);
        public void SetVector(int nameID, Vector4 value) => set(idname(nameID), value);
        public Vector4 GetVector(string name) => props.TryGetValue(name ?? "", out object v) && v is Color c ? new Vector4(c.r, c.g, c.b, c.a) : get(name, Vector4.zero);
        public Vector4 GetVector(int nameID) => GetVector(idname(nameID));
        public void SetMatrix(string name, Matrix4x4 value) => set(name, value);
        public Matrix4x4 GetMatrix(string name) => get(name, Matrix4x4.identity);
        public void SetFloatArray(string name, float[] values) => set(name, values?.ToArray());
        public void SetColorArray(string name, Color[] values) => set(name, values?.ToArray());
        public void SetVectorArray(string name, Vector4[] values) => set(name, values?.ToArray());
        public void SetTexture(string name, Texture value) => set(name, value);
        public void SetTexture(int nameID, Texture value) => set(idname(nameID), value);
        public Texture GetTexture(string name) => get<Texture>(name, null);
        public Texture GetTexture(int nameID) => GetTexture(idname(nameID));
        public string[] GetTexturePropertyNames() => props.Where(p => p.Value is Texture).Select(p => p.Key).ToArray();
        public void SetTextureOffset(string name, Vector2 value) => set(name + "_ST.offset", value);
        public Vector2 GetTextureOffset(string name) => get(name + "_ST.offset", Vector2.zero);
        public void SetTextureScale(string name, Vector2 value) => set(name + "_ST.scale", value);
        public Vector2 GetTextureScale(string name) => get(name + "_ST.scale", Vector2.one);
        /// <summary>
        /// The buffer is dropped in this stub, unlike Unity, which binds it to the material.
        /// </summary>
        public void SetBuffer(string name, object value) { }
        public void SetOverrideTag(string tag, string val) => set("tag:" + tag, val);
        public string GetTag(string tag, bool searchFallbacks, string defaultValue = "") => get("tag:" + tag, defaultValue);
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which activates the pass for rendering.
        /// </summary>
        public void SetPass(int pass) { }

        public void EnableKeyword(string keyword) => keywords = new HashSet<string>(keywords) { keyword };
        public void DisableKeyword(string keyword) { var k = new HashSet<string>(keywords); k.Remove(keyword); keywords = k; }
        public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);

        public void CopyPropertiesFromMaterial(Material mat) { props = new Dictionary<string, object>(mat.props); keywords = new HashSet<string>(mat.keywords); }
        public void Lerp(Material start, Material end, float t)
        {
            var p = new Dictionary<string, object>(props);
            foreach (var kv in start.props)
                if (kv.Value is Color a && end.props.TryGetValue(kv.Key, out object b) && b is Color bc) p[kv.Key] = Color.Lerp(a, bc, t);
                else if (kv.Value is float fa && end.props.TryGetValue(kv.Key, out object fb) && fb is float fbf) p[kv.Key] = fa + (fbf - fa) * t;
            props = p;
        }
    }

    [Flags] public enum MaterialGlobalIlluminationFlags { None = 0, RealtimeEmissive = 1, BakedEmissive = 2, EmissiveIsBlack = 4, AnyEmissive = 3 }

    /// <summary>A set of material property overrides for Renderer.SetPropertyBlock; held only.</summary>
    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public bool isEmpty => props.Count == 0;
        public void Clear() => props.Clear();
        public void SetColor(string name, Color value) => props[name] = value;
        /// <summary>
        /// An ID is stored under "#" plus the number in this stub, so GetColor by the property's
        /// name does not find it, unlike Unity, where a name and its ID refer to the same property.
        /// </summary>
        public void SetColor(int nameID, Color value) => props["#" + nameID] = value;
        public Color GetColor(string name) => props.TryGetValue(name, out object v) && v is Color c ? c : Color.clear;
        public void SetFloat(string name, float value) => props[name] = value;
        public float GetFloat(string name) => props.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetVector(string name, Vector4 value) => props[name] = value;
        public Vector4 GetVector(string name) => props.TryGetValue(name, out object v) && v is Vector4 f ? f : Vector4.zero;
        public void SetTexture(string name, Texture value) => props[name] = value;
        public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? v as Texture : null;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public bool dynamic => true;
        /// <summary>
        /// fontSize, ascent and lineHeight are fixed at 0 in this stub, unlike Unity, which reports
        /// the font's metrics.
        /// </summary>
        public int fontSize => 0;
        public int ascent => 0;
        public int lineHeight => 0;
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size) => new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "");
        /// <summary>
        /// Always empty in this stub, unlike Unity, which lists the fonts installed on the system.
        /// </summary>
        public static string[] GetOSInstalledFontNames() => new string[0];
        /// <summary>
        /// Always true in this stub, unlike Unity, which checks whether the font contains the
        /// character.
        /// </summary>
        public bool HasCharacter(char c) => true;
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
