// Stand-in for the Unity engine (UnityEngine, UnityEngine.Networking): WWW, WWWForm and UnityWebRequest doing real HTTP, finished when sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<(string name, byte[] data, string file, string mime)> fields = new List<(string, byte[], string, string)>();
        readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");
        bool binary;
        public void AddField(string fieldName, string value) => fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binary = true;
            fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = contentType };
        internal string contentType => binary ? "multipart/form-data; boundary=" + boundary : "application/x-www-form-urlencoded";
        public byte[] data
        {
            get
            {
                if (!binary) return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.name) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.data)))));
                var ms = new System.IO.MemoryStream();
                void W(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var f in fields)
                {
                    W("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"" + (f.file != null ? "; filename=\"" + f.file + "\"\r\nContent-Type: " + f.mime : "") + "\r\n\r\n");
                    ms.Write(f.data, 0, f.data.Length);
                    W("\r\n");
                }
                W("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }

    static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        internal static (long code, byte[] body, string error, Dictionary<string, string> headers) Send(string method, string url, byte[] body, string contentType, IDictionary<string, string> headers, int timeoutSeconds)
        {
            try
            {
                var req = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) { req.Content = new ByteArrayContent(body); if (contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType); }
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
                using var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 60));
                using var resp = client.Send(req, cts.Token);
                var bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                var hs = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                return ((long)resp.StatusCode, bytes, (int)resp.StatusCode >= 400 ? (int)resp.StatusCode + " " + resp.ReasonPhrase : null, hs);
            }
            catch (OperationCanceledException) { return (0, new byte[0], "Request timeout", new Dictionary<string, string>()); }
            catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is UriFormatException || e is NotSupportedException)
            { return (0, new byte[0], "Cannot connect to destination host: " + e.Message, new Dictionary<string, string>()); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] body;
        public string url { get; }
        public string error { get; }
        /// <summary>
        /// The request runs to completion inside the constructor, so isDone is always true and
        /// progress always 1, unlike Unity, where WWW downloads in the background and isDone stays
        /// false until the response arrives.
        /// </summary>
        public bool isDone => true;
        public float progress => 1;
        public override bool keepWaiting => false;
        public Dictionary<string, string> responseHeaders { get; }
        public WWW(string url) : this(url, null, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.contentType, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, "application/x-www-form-urlencoded", null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData, null, headers) { }
        WWW(string url, byte[] postData, string contentType, Dictionary<string, string> headers)
        {
            this.url = url;
            var r = Http.Send(postData == null ? "GET" : "POST", url, postData, contentType, headers, 0);
            body = r.body; responseHeaders = r.headers;
            error = r.error;
        }
        public byte[] bytes => body;
        public string text => Encoding.UTF8.GetString(body);
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (!t.LoadImage(body)) t.width = t.height = 8; return t; } }
        public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(body);
        public void Dispose() { }
        public static string EscapeURL(string s) => UnityWebRequest.EscapeURL(s);
        public static string UnEscapeURL(string s) => UnityWebRequest.UnEscapeURL(s);
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] bytes;
        public byte[] data => bytes;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);
        public bool isDone => bytes != null;
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public static Texture2D GetContent(UnityWebRequest www) => ((DownloadHandlerTexture)www.downloadHandler).texture;
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { this.data = data; } }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(), null);
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        Dictionary<string, string> responseHeaders;
        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        /// <summary>
        /// A timeout of zero or less becomes a 60-second limit inside Http.Send, unlike Unity,
        /// where zero means no timeout is applied.
        /// </summary>
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public float downloadProgress => isDone ? 1 : 0;
        public float uploadProgress => isDone ? 1 : 0;
        public ulong downloadedBytes => (ulong)(downloadHandler?.data?.Length ?? 0);
        /// <summary>
        /// chunkedTransfer is stored but never passed to Http.Send, so setting it has no effect on
        /// the request.
        /// </summary>
        public bool chunkedTransfer { get; set; }

        public UnityWebRequest() { method = "GET"; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Delete(string uri) => new UnityWebRequest(uri, "DELETE");
        public static UnityWebRequest Post(string uri, WWWForm form) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(form.data) { contentType = form.contentType });
        public static UnityWebRequest Post(string uri, string postData) =>
            new UnityWebRequest(uri, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData)) { contentType = "application/x-www-form-urlencoded" });
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var f = new WWWForm();
            foreach (var kv in formFields) f.AddField(kv.Key, kv.Value);
            return Post(uri, f);
        }
        public static UnityWebRequest Put(string uri, string bodyData) => Put(uri, Encoding.UTF8.GetBytes(bodyData));
        public static UnityWebRequest Put(string uri, byte[] bodyData) => new UnityWebRequest(uri, "PUT", new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));

        public void SetRequestHeader(string name, string value) => headers[name] = value;
        public string GetRequestHeader(string name) => headers.TryGetValue(name, out var v) ? v : null;
        public string GetResponseHeader(string name) => responseHeaders != null && responseHeaders.TryGetValue(name, out var v) ? v : null;
        public Dictionary<string, string> GetResponseHeaders() => responseHeaders;

        /// <summary>
        /// The whole request runs synchronously before this returns, so isDone, result,
        /// responseCode and the download handler's bytes are already set, unlike Unity, where
        /// SendWebRequest returns at once and the request completes over later frames.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var r = Http.Send(method, url, uploadHandler?.data, uploadHandler?.contentType, headers, timeout);
            responseCode = r.code; responseHeaders = r.headers;
            if (downloadHandler != null) downloadHandler.bytes = r.body;
            result = r.code >= 400 ? Result.ProtocolError : r.error != null ? Result.ConnectionError : Result.Success;
            error = r.code >= 400 ? "HTTP/1.1 " + r.error : r.error;
            isDone = true;
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        /// <summary>
        /// Abort does nothing here, unlike Unity, which halts a running request; any request has
        /// already finished by the time this can be called.
        /// </summary>
        public void Abort() { }
        public void Dispose() { }
        public static string EscapeURL(string s) => s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+");
        public static string UnEscapeURL(string s) => s == null ? null : Uri.UnescapeDataString(s.Replace("+", " "));
    }
}
