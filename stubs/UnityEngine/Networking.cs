// Stand-in for the Unity engine: UnityWebRequest and its handlers, doing real HTTP through HttpClient.
// Also WWWForm and a minimal AssetBundle (the stand-in cannot read real bundles: a bundle file gives an empty AssetBundle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        bool binary;
        readonly string boundary = "simulator-" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);
        public void AddField(string fieldName, string value, Encoding e) => fields.Add((fieldName, (e ?? Encoding.UTF8).GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binary = true;
            fields.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = binary ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                var m = new MemoryStream();
                void put(string s) { byte[] b = Encoding.UTF8.GetBytes(s); m.Write(b, 0, b.Length); }
                if (!binary)
                {
                    for (int i = 0; i < fields.Count; i++)
                        put((i > 0 ? "&" : "") + WebUtility.UrlEncode(fields[i].name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(fields[i].data)));
                    return m.ToArray();
                }
                foreach (var f in fields)
                {
                    put("--" + boundary + "\r\nContent-Type: " + f.mime + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"");
                    if (f.file != null) put("; filename=\"" + f.file + "\"");
                    put("\r\n\r\n");
                    m.Write(f.data, 0, f.data.Length);
                    put("\r\n");
                }
                put("--" + boundary + "--\r\n");
                return m.ToArray();
            }
        }
    }

    /// <summary>Holds no assets: real bundles are in the engine's binary format, which the stand-in does not read.</summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        internal AssetBundle(string name) { this.name = name; loaded.Add(this); }
        public bool isStreamedSceneAssetBundle => false;
        public string[] GetAllScenePaths() => new string[0];
        public string[] GetAllAssetNames() => new string[0];
        public bool Contains(string name) => false;
        public Object[] LoadAllAssets() => new Object[0];
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public Object LoadAsset(string name) => null;
        public T LoadAsset<T>(string name) where T : Object => null;
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); destroyed = true; }
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) && Networking.DownloadHandlerAssetBundle.isbundle(File.ReadAllBytes(path)) ? new AssetBundle(Path.GetFileName(path)) : null;
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => loaded.ToArray();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in loaded.ToArray()) b.Unload(unloadAllObjects); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Thread mainthread;
        public UnityWebRequest webRequest { get; internal set; }

        /// <summary>True once the answer is in; the first time the main thread sees it, the completed event is raised.</summary>
        public override bool isDone
        {
            get
            {
                if (!webRequest.finishedflag) return false;
                // A completed handler therefore runs only if code reads isDone on the thread that
                // sent the request; Unity raises the completed event itself, without any polling.
                if (!done && Thread.CurrentThread == mainthread) finish();
                return true;
            }
        }

        public override float progress => webRequest.finishedflag ? 1f : webRequest.downloadProgress;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET", kHttpVerbHEAD = "HEAD", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT", kHttpVerbCREATE = "CREATE", kHttpVerbDELETE = "DELETE";

        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            UseCookies = false, MaxAutomaticRedirections = 32,
            RequestHeaderEncodingSelector = (_, _) => Encoding.UTF8, ResponseHeaderEncodingSelector = (_, _) => Encoding.UTF8
        }) { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> requestheaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> responseheaders;
        volatile bool finished;
        UnityWebRequestAsyncOperation operation;
        CancellationTokenSource cancel;
        volatile bool aborted, disposed;
        long received, expected = -1, responsecode;
        string err;
        Result res = Result.InProgress;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(Uri uri) { this.uri = uri; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(Uri uri, string method) { this.uri = uri; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }
        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(uri?.OriginalString, method, downloadHandler, uploadHandler) { }

        public string url { get; set; }
        public Uri uri { get => url == null ? null : new Uri(url, UriKind.RelativeOrAbsolute); set => url = value?.OriginalString; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        /// <summary>Seconds; 0 means no limit.</summary>
        public int timeout { get; set; }
        /// <summary>
        /// redirectLimit, useHttpContinue and chunkedTransfer are stored but never read in this
        /// stub. The shared client always follows up to 32 redirects, while Unity applies these
        /// settings to each request.
        /// </summary>
        public int redirectLimit { get; set; } = 32;
        public bool useHttpContinue { get; set; } = true;
        public bool chunkedTransfer { get; set; }
        public bool isModifiable => operation == null;

        internal bool finishedflag => finished;
        public bool isDone => operation != null ? operation.isDone : finished;
        public Result result => finished ? res : Result.InProgress;
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public string error => finished ? err : null;
        public long responseCode => Interlocked.Read(ref responsecode);
        public ulong downloadedBytes => (ulong)Interlocked.Read(ref received);
        public ulong uploadedBytes => finished && uploadHandler?.data != null ? (ulong)uploadHandler.data.Length : 0;
        /// <summary>
        /// This stub reports only 0 or 1 here, jumping to 1 once a status code has arrived. Unity
        /// reports the fraction of the body uploaded so far.
        /// </summary>
        public float uploadProgress => finished || operation != null && Interlocked.Read(ref responsecode) != 0 ? 1f : 0f;
        public float downloadProgress
        {
            get
            {
                if (finished) return 1f;
                long len = Interlocked.Read(ref expected);
                return len > 0 ? Math.Min(1f, Interlocked.Read(ref received) / (float)len) : 0f;
            }
        }

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a request header with an empty name");
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be changed");
            requestheaders[name] = value;
        }

        public string GetRequestHeader(string name) => requestheaders.TryGetValue(name, out string v) ? v : null;
        public string GetResponseHeader(string name) { var h = Volatile.Read(ref responseheaders); return h != null && h.TryGetValue(name, out string v) ? v : null; }
        public Dictionary<string, string> GetResponseHeaders() { var h = Volatile.Read(ref responseheaders); return h == null ? null : new Dictionary<string, string>(h); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (disposed) throw new ObjectDisposedException(nameof(UnityWebRequest));
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            operation = new UnityWebRequestAsyncOperation { webRequest = this, mainthread = Thread.CurrentThread };
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            CancellationToken token = cancel.Token;
            Task.Run(() => run(token));
            return operation;
        }

        [Obsolete("Use SendWebRequest")] public AsyncOperation Send() => SendWebRequest();

        public void Abort()
        {
            if (operation == null || finished) return;
            aborted = true;
            try { cancel.Cancel(); } catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            Abort();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
            if (disposeCertificateHandlerOnDispose) certificateHandler?.Dispose();
        }

        /// <summary>A local path for file:// URLs and for plain paths; null for http(s).</summary>
        static string localpath(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) return null;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                return Uri.TryCreate(url, UriKind.Absolute, out Uri u) ? u.LocalPath : Uri.UnescapeDataString(url.Substring(5));
            return url;
        }

        async Task run(CancellationToken token)
        {
            DownloadHandler dh = downloadHandler;
            Dictionary<string, string> heads = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Result r = Result.Success;
            string e = null;
            try
            {
                if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("URL not set");
                string path = localpath(url);
                byte[] body;
                if (path != null)
                {
                    body = await File.ReadAllBytesAsync(path, token);
                    Interlocked.Exchange(ref expected, body.Length);
                    Interlocked.Exchange(ref received, body.Length);
                    Interlocked.Exchange(ref responsecode, 200);
                }
                else
                {
                    using var msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), url);
                    byte[] upload = uploadHandler?.data;
                    if (upload != null)
                    {
                        msg.Content = new ByteArrayContent(upload);
                        msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                    }
                    foreach (var h in requestheaders)
                    {
                        if (msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                        if (msg.Content == null) continue;
                        msg.Content.Headers.Remove(h.Key);
                        msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using HttpResponseMessage resp = await client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, token);
                    foreach (var h in resp.Headers) heads[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) heads[h.Key] = string.Join(", ", h.Value);
                    Interlocked.Exchange(ref expected, resp.Content.Headers.ContentLength ?? -1);
                    Interlocked.Exchange(ref responsecode, (long)resp.StatusCode);
                    var m = new MemoryStream();
                    if (dh != null)
                    {
                        using Stream s = await resp.Content.ReadAsStreamAsync(token);
                        byte[] buf = new byte[81920];
                        for (int n; (n = await s.ReadAsync(buf, 0, buf.Length, token)) > 0;)
                        {
                            m.Write(buf, 0, n);
                            Interlocked.Add(ref received, n);
                        }
                    }
                    body = m.ToArray();
                    if ((int)resp.StatusCode >= 400)
                    {
                        r = Result.ProtocolError;
                        e = "HTTP/" + resp.Version.Major + "." + resp.Version.Minor + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                Volatile.Write(ref responseheaders, heads);
                if (dh != null)
                {
                    string problem = dh.receive(body, heads.TryGetValue("Content-Type", out string ct) ? ct : null);
                    if (problem != null && r == Result.Success) { r = Result.DataProcessingError; e = problem; }
                }
            }
            catch (OperationCanceledException) when (aborted) { r = Result.ConnectionError; e = "Request aborted"; }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { r = Result.ConnectionError; e = "Request timeout"; }
            catch (Exception x) { r = Result.ConnectionError; e = x.Message; }
            Volatile.Write(ref responseheaders, heads);
            res = r;
            err = e;
            if (dh != null) dh.complete = true;
            finished = true;
            cancel.Dispose();
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Get(Uri uri) => Get(uri.OriginalString);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, kHttpVerbDELETE);
        public static UnityWebRequest Delete(Uri uri) => Delete(uri.OriginalString);
        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, kHttpVerbHEAD);
        public static UnityWebRequest Head(Uri uri) => Head(uri.OriginalString);
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        public static UnityWebRequest Put(Uri uri, byte[] bodyData) => Put(uri.OriginalString, bodyData);
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        public static UnityWebRequest Put(Uri uri, string bodyData) => Put(uri.OriginalString, bodyData);

        static UnityWebRequest post(string uri, byte[] body, string contentType)
        {
            var upload = new UploadHandlerRaw(body.Length == 0 ? null : body) { contentType = contentType };
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        /// <summary>The whole string is escaped and sent as application/x-www-form-urlencoded.</summary>
        public static UnityWebRequest Post(string uri, string postData) => post(uri, Encoding.UTF8.GetBytes(EscapeURL(postData ?? "")), "application/x-www-form-urlencoded");
        public static UnityWebRequest Post(Uri uri, string postData) => Post(uri.OriginalString, postData);
        public static UnityWebRequest Post(string uri, string postData, string contentType) => post(uri, Encoding.UTF8.GetBytes(postData ?? ""), contentType);
        public static UnityWebRequest Post(Uri uri, string postData, string contentType) => Post(uri.OriginalString, postData, contentType);
        public static UnityWebRequest PostWwwForm(string uri, string form) => post(uri, Encoding.UTF8.GetBytes(form ?? ""), "application/x-www-form-urlencoded");
        public static UnityWebRequest PostWwwForm(Uri uri, string form) => PostWwwForm(uri.OriginalString, form);
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) => post(uri, SerializeSimpleForm(formFields), "application/x-www-form-urlencoded");
        public static UnityWebRequest Post(Uri uri, Dictionary<string, string> formFields) => Post(uri.OriginalString, formFields);

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = post(uri, formData?.data ?? new byte[0], null);
            if (formData != null)
                foreach (var h in formData.headers)
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) r.uploadHandler.contentType = h.Value;
                    else r.SetRequestHeader(h.Key, h.Value);
            return r;
        }

        public static UnityWebRequest Post(Uri uri, WWWForm formData) => Post(uri.OriginalString, formData);

        public static byte[] SerializeSimpleForm(Dictionary<string, string> formFields)
        {
            var sb = new StringBuilder();
            foreach (var f in formFields)
                sb.Append(sb.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        public static string EscapeURL(string s) => s == null ? null : WebUtility.UrlEncode(s);
        /// <summary>
        /// The encoding argument is ignored in this stub, and WebUtility always works in UTF-8.
        /// Unity escapes with the given encoding. The same holds for the UnEscapeURL overload
        /// below.
        /// </summary>
        public static string EscapeURL(string s, Encoding e) => EscapeURL(s);
        public static string UnEscapeURL(string s) => s == null ? null : WebUtility.UrlDecode(s);
        public static string UnEscapeURL(string s, Encoding e) => UnEscapeURL(s);
        public static byte[] GenerateBoundary() => Encoding.ASCII.GetBytes(Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both overloads do nothing in this stub because the client never keeps cookies
        /// (UseCookies is false). In Unity these calls clear the stored cookies.
        /// </summary>
        public static void ClearCookieCache() { }
        public static void ClearCookieCache(Uri uri) { }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] bytes;
        string charset;
        internal volatile bool complete;

        public bool isDone => complete;
        public string error { get; internal set; }
        public byte[] data => GetData();
        public string text => GetText();
        public byte[] nativeData => GetData();

        protected virtual byte[] GetData() => bytes;

        protected virtual string GetText()
        {
            byte[] b = GetData();
            if (b == null) return null;
            Encoding enc = Encoding.UTF8;
            try { if (!string.IsNullOrEmpty(charset)) enc = Encoding.GetEncoding(charset); } catch (ArgumentException) { }
            return enc.GetString(b);
        }

        /// <summary>Background thread: takes the whole body; gives an error text if it cannot be processed.</summary>
        internal virtual string receive(byte[] body, string contentType)
        {
            bytes = body;
            int i = contentType?.IndexOf("charset=", StringComparison.OrdinalIgnoreCase) ?? -1;
            if (i >= 0) charset = contentType.Substring(i + 8).Split(';')[0].Trim().Trim('"');
            return null;
        }

        public virtual void Dispose() { }
        protected static T GetCheckedDownloader<T>(UnityWebRequest www) where T : DownloadHandler
            => www?.downloadHandler as T ?? throw new InvalidOperationException("The UnityWebRequest does not have a " + typeof(T).Name);
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www) => GetCheckedDownloader<DownloadHandlerBuffer>(www).text;
    }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;
        public DownloadHandlerFile(string path) { this.path = path; }
        public DownloadHandlerFile(string path, bool append) { this.path = path; removeFileOnAbort = !append; this.append = append; }
        readonly bool append;
        /// <summary>
        /// This flag is never read in this stub. The file is only written once the whole body is
        /// in, so an aborted request leaves no partial file to remove. Unity deletes its partly
        /// written file on abort when this is true.
        /// </summary>
        public bool removeFileOnAbort { get; set; }

        internal override string receive(byte[] body, string contentType)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var f = new FileStream(path, append ? FileMode.Append : FileMode.Create)) f.Write(body, 0, body.Length);
            return null;
        }

        protected override byte[] GetData() => throw new NotSupportedException("Raw data access is not supported for DownloadHandlerFile");
        protected override string GetText() => throw new NotSupportedException("String access is not supported for DownloadHandlerFile");
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D made;
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable flag is ignored in this stub, so the texture is made the same way either
        /// way. In Unity, passing false makes the texture's pixels unreadable from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        /// <summary>Built on first use (on the calling thread) with new Texture2D(2, 2) and LoadImage.</summary>
        public Texture2D texture
        {
            get
            {
                if (made != null || !isDone || data == null) return made;
                made = new Texture2D(2, 2);
                loadimage(made, data);
                return made;
            }
        }

        static void loadimage(Texture2D t, byte[] bytes)
        {
            // Texture2D.LoadImage(byte[]) or the ImageConversion.LoadImage(Texture2D, byte[]) extension, whichever the stand-in has.
            MethodInfo m = typeof(Texture2D).GetMethod("LoadImage", new[] { typeof(byte[]) });
            if (m != null) { m.Invoke(t, new object[] { bytes }); return; }
            m = typeof(Texture2D).Assembly.GetType("UnityEngine.ImageConversion")?.GetMethod("LoadImage", new[] { typeof(Texture2D), typeof(byte[]) });
            m?.Invoke(null, new object[] { t, bytes });
        }

        public static Texture2D GetContent(UnityWebRequest www) => GetCheckedDownloader<DownloadHandlerTexture>(www).texture;
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string url;
        AssetBundle bundle;
        /// <summary>
        /// The crc is ignored in this stub, and so is the version in the next overload. Unity fails
        /// the request when a nonzero CRC does not match the downloaded bundle.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { this.url = url; }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { this.url = url; }
        public bool autoLoadAssetBundle { get; set; } = true;
        public bool isDownloadOnly { get; set; }

        internal static bool isbundle(byte[] b)
        {
            if (b == null || b.Length < 8) return false;
            string head = Encoding.ASCII.GetString(b, 0, Math.Min(12, b.Length));
            return head.StartsWith("UnityFS") || head.StartsWith("UnityWeb") || head.StartsWith("UnityRaw") || head.StartsWith("UnityArchive");
        }

        internal override string receive(byte[] body, string contentType)
        {
            base.receive(body, contentType);
            return isbundle(body) ? null : "The data is not an AssetBundle";
        }

        /// <summary>An empty AssetBundle named after the URL (see AssetBundle); null if the data was not a bundle.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && isbundle(data)) bundle = new AssetBundle(Path.GetFileName(url ?? ""));
                return bundle;
            }
        }

        protected override string GetText() => throw new NotSupportedException("String access is not supported for asset bundles");
        public static AssetBundle GetContent(UnityWebRequest www) => GetCheckedDownloader<DownloadHandlerAssetBundle>(www).assetBundle;
    }

    public abstract class UploadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string contentType { get; set; }
        public float progress { get; internal set; }
        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { bytes = data; }
    }

    public sealed class UploadHandlerFile : UploadHandler
    {
        public UploadHandlerFile(string filePath) { bytes = File.ReadAllBytes(filePath); }
    }

    public class CertificateHandler : IDisposable
    {
        /// <summary>Kept for the API only: the stand-in always uses the system's certificate checks.</summary>
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        public void Dispose() { }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => GetTexture(uri, false);
        public static UnityWebRequest GetTexture(Uri uri) => GetTexture(uri.OriginalString, false);
        public static UnityWebRequest GetTexture(Uri uri, bool nonReadable) => GetTexture(uri.OriginalString, nonReadable);
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => GetAssetBundle(uri, 0u);
        public static UnityWebRequest GetAssetBundle(Uri uri) => GetAssetBundle(uri.OriginalString, 0u);
        public static UnityWebRequest GetAssetBundle(string uri, uint crc) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        public static UnityWebRequest GetAssetBundle(Uri uri, uint crc) => GetAssetBundle(uri.OriginalString, crc);
        public static UnityWebRequest GetAssetBundle(string uri, uint version, uint crc) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, version, crc), null);
        public static UnityWebRequest GetAssetBundle(Uri uri, uint version, uint crc) => GetAssetBundle(uri.OriginalString, version, crc);
    }
}
