// Stand-in for the CompressString helper: GZip compression of strings.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace CompressString
{
    /// <summary>GZip of bytes, and of strings as base64 text.</summary>
    public static class StringCompressor
    {
        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                    gz.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        // Null when data is not GZip data.
        public static byte[] Decompress(byte[] data)
        {
            if (data == null)
                return null;
            try
            {
                using (GZipStream gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                using (MemoryStream ms = new MemoryStream())
                {
                    gz.CopyTo(ms);
                    return ms.ToArray();
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is IOException)
            {
                return null;
            }
        }

        public static string CompressString(string text)
        {
            return Convert.ToBase64String(Compress(Encoding.UTF8.GetBytes(text)));
        }

        // An empty string when text is not what CompressString gives.
        public static string DecompressString(string compressedText)
        {
            byte[] b;
            try
            {
                b = Decompress(Convert.FromBase64String(compressedText));
            }
            catch (FormatException)
            {
                b = null;
            }
            return b == null ? "" : Encoding.UTF8.GetString(b);
        }
    }
}
