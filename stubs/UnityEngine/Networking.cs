// Stand-in for Unity's WWW and UnityEngine.Networking.UnityWebRequest: file:// through System.IO and
// http:// through HttpClient. Both finish at once (WWW in its constructor, a request in SendWebRequest).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                if (bytes != null)
                {
                    tex.LoadImage(bytes);
                }
                return tex;
            }
        }

        /// <summary>
        /// The request runs to completion inside this constructor and blocks the caller, so isDone
        /// is always true; Unity's WWW downloads in the background and finishes on a later frame.
        /// </summary>
        public WWW(string url)
        {
            long code;
            string err;
            bytes = Networking.UnityWebRequest.Fetch(url, "GET", null, null, out code, out err);
            error = err;
        }

        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every HTTP request here gives up after ten seconds, unlike Unity, whose default timeout
        /// of zero means no limit.
        /// </summary>
        private static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private System.Collections.Generic.Dictionary<string, string> headers = new System.Collections.Generic.Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, "DELETE");
        }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        /// <summary>
        /// Waits for the whole response before returning, with the operation already done, unlike
        /// Unity, where SendWebRequest returns at once and completes later; the error text from
        /// Fetch is dropped.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            long code;
            byte[] body = Fetch(url, method, uploadHandler, headers, out code, out _);
            responseCode = code;
            if (downloadHandler != null)
            {
                downloadHandler.data = body;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        internal static byte[] Fetch(string url, string method, UploadHandler upload, System.Collections.Generic.Dictionary<string, string> headers, out long code, out string error)
        {
            code = 0;
            error = null;
            try
            {
                if (url.StartsWith("file://"))
                {
                    string path = url.Substring("file://".Length);
                    if (!File.Exists(path))
                    {
                        error = "Couldn't open file " + path;
                        return null;
                    }
                    code = 200;
                    return File.ReadAllBytes(path);
                }
                HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), url);
                if (upload != null)
                {
                    msg.Content = new ByteArrayContent(upload.data);
                }
                if (headers != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, string> h in headers)
                    {
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                HttpResponseMessage res = client.SendAsync(msg).GetAwaiter().GetResult();
                code = (long)res.StatusCode;
                if (code >= 400)
                {
                    error = "HTTP/1.1 " + code + " " + res.ReasonPhrase;
                }
                return res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }

        public void Dispose()
        {
        }
    }
}
