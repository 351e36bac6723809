// Stand-in for Unity's WWW and UnityWebRequest (UnityEngine web request modules): real HTTP through
// HttpClient, file:// URLs and plain paths read from disk. HostMap (not Unity API) sends a named
// outside host to a local address set by the host or a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class HostMap
    {
        /// <summary>Host name (as in the URL) to the base URL that answers for it, e.g. "http://127.0.0.1:18080".</summary>
        public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        internal static string Resolve(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var u) && (u.Scheme == "http" || u.Scheme == "https") && Hosts.TryGetValue(u.Host, out var local))
                return local.TrimEnd('/') + u.PathAndQuery;
            return url;
        }

        /// <summary>Fetches a URL or reads a file; the result is (bytes, error).</summary>
        internal static async Task<(byte[], string)> Fetch(string url)
        {
            try
            {
                url = Resolve(url);
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    using (var resp = await http.GetAsync(url))
                    {
                        byte[] body = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) return (body, "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase);
                        return (body, null);
                    }
                }
                string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
                path = Uri.UnescapeDataString(path.Split('?')[0]);
                if (!File.Exists(path)) return (null, "Couldn't open file " + path);
                return (await File.ReadAllBytesAsync(path), null);
            }
            catch (Exception e)
            {
                return (null, e.Message);
            }
        }
    }

    public class WWW : IDisposable
    {
        readonly Task<(byte[], string)> task;
        readonly string url;
        Texture2D tex;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            task = HostMap.Fetch(url);
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? task.Result.Item2 : null; } }
        public byte[] bytes { get { return isDone ? task.Result.Item1 ?? new byte[0] : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) }; tex.LoadImage(bytes); }
                return tex;
            }
        }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.FromBytes(bytes, url)); } }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
        /// <summary>
        /// Does nothing here; Unity's Dispose aborts the request, while here the fetch task runs
        /// on.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        Task<(byte[], string)> task;
        internal bool wantsBundle;

        UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }
        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest(uri) { wantsBundle = true }; }

        class Pending : AsyncOperation
        {
            readonly UnityWebRequest req;
            public Pending(UnityWebRequest r) { req = r; }
            public override bool isDone { get { return req.isDone; } }
        }

        public AsyncOperation Send()
        {
            task = HostMap.Fetch(url);
            return new Pending(this);
        }
        public bool isDone { get { return task != null && task.IsCompleted; } }
        public string error { get { return isDone ? task.Result.Item2 : null; } }
        internal byte[] data { get { return isDone ? task.Result.Item1 : null; } }
        public DownloadHandler downloadHandler { get { return new DownloadHandler(this); } }
        public void Dispose() { }
    }

    public class DownloadHandler
    {
        readonly UnityWebRequest req;
        internal DownloadHandler(UnityWebRequest r) { req = r; }
        public string text { get { return req.data == null ? string.Empty : System.Text.Encoding.UTF8.GetString(req.data); } }
    }

    public class DownloadHandlerAssetBundle : DownloadHandler
    {
        DownloadHandlerAssetBundle() : base(null) { }
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return www.error == null ? AssetBundle.FromBytes(www.data, "bundle") : null;
        }
    }
}
