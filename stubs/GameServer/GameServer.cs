// Stand-in for the game's servers, on this machine only (127.0.0.1): the HTTP gateway's
// /api/v1/server/status/ (a msgpack map {"d": Status}), the CDN's static files from a folder, the
// translation API's JSON (the text marked with the target language; nothing is translated), and the
// TCP message server, which answers each msgpack request (ended by "\r\r\n") with a framed message:
// 1 byte compressed flag, big-endian 32-bit length, msgpack map {"m": c + 1, "d": the request}.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MsgPack;
using MsgPack.Serialization;

namespace ZWorld.StandIns
{
    public class GameServer : IDisposable
    {
        readonly HttpListener http = new HttpListener();
        readonly TcpListener tcp;
        readonly List<TcpClient> clients = new List<TcpClient>();
        readonly CancellationTokenSource stop = new CancellationTokenSource();

        public int HttpPort { get; }
        public int SocketPort { get { return ((IPEndPoint)tcp.LocalEndpoint).Port; } }
        public string CdnRoot { get; set; }
        /// <summary>The "d" map of the status answer; values are strings, numbers, lists or maps.</summary>
        public Dictionary<string, object> Status { get; } = new Dictionary<string, object>();
        /// <summary>Gzip the answers' bodies (flag byte 1).</summary>
        public bool Gzip { get; set; }
        /// <summary>Write each answer in two parts, the second a little later.</summary>
        public bool SplitAnswers { get; set; }
        /// <summary>The requests received on the socket, as JSON text.</summary>
        public List<string> Requests { get; } = new List<string>();

        public GameServer(int httpPort, string cdnRoot, int socketPort = 0)
        {
            HttpPort = httpPort;
            CdnRoot = cdnRoot;
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            tcp = new TcpListener(IPAddress.Loopback, socketPort);
        }

        public void Start()
        {
            http.Start();
            tcp.Start();
            Task.Run(ServeHttp);
            Task.Run(ServeSockets);
        }

        #region http
        async Task ServeHttp()
        {
            while (!stop.IsCancellationRequested)
            {
                HttpListenerContext ctx;
                try { ctx = await http.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception e) { Console.WriteLine("[GameServer] " + e.Message); }
                finally { try { ctx.Response.Close(); } catch (Exception) { } }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            byte[] body;
            if (path.TrimEnd('/') == "/api/v1/server/status")
            {
                var d = new MessagePackObjectDictionary();
                lock (Status) foreach (var kv in Status) d[kv.Key] = ToMsgPack(kv.Value);
                var root = new MessagePackObjectDictionary { ["d"] = new MessagePackObject(d) };
                body = Pack(new MessagePackObject(root));
            }
            else if (path.TrimEnd('/') == "/language/translate/v2")
            {
                string q = ctx.Request.QueryString["q"] ?? string.Empty, target = ctx.Request.QueryString["target"] ?? string.Empty;
                string text = System.Text.Json.JsonSerializer.Serialize("[" + target + "] " + q);
                body = Encoding.UTF8.GetBytes("{\"data\":{\"translations\":[{\"translatedText\":" + text + "}]}}");
            }
            else
            {
                string file = Path.GetFullPath(Path.Combine(CdnRoot, path.TrimStart('/')));
                if (!file.StartsWith(Path.GetFullPath(CdnRoot)) || !File.Exists(file))
                {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                body = File.ReadAllBytes(file);
            }
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
        }
        #endregion

        #region socket
        async Task ServeSockets()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient c;
                try { c = await tcp.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                lock (clients) clients.Add(c);
                _ = Task.Run(() => Serve(c));
            }
        }

        async Task Serve(TcpClient c)
        {
            var buffer = new List<byte>();
            var chunk = new byte[8192];
            try
            {
                NetworkStream s = c.GetStream();
                while (true)
                {
                    int n = await s.ReadAsync(chunk, 0, chunk.Length);
                    if (n <= 0) break;
                    buffer.AddRange(chunk.Take(n));
                    var answers = new MemoryStream();
                    while (TryRequest(buffer, out MessagePackObject request))
                    {
                        string json = request.ToString();
                        lock (Requests) Requests.Add(json);
                        var dict = request.AsDictionary();
                        int code = int.Parse(dict["c"].ToString());
                        var reply = new MessagePackObjectDictionary { ["m"] = code + 1, ["d"] = request };
                        byte[] frame = Frame(Pack(new MessagePackObject(reply)));
                        if (SplitAnswers)
                        {
                            await s.WriteAsync(frame, 0, 3);
                            await Task.Delay(50);
                            await s.WriteAsync(frame, 3, frame.Length - 3);
                        }
                        else answers.Write(frame, 0, frame.Length);
                    }
                    if (answers.Length > 0) await s.WriteAsync(answers.ToArray(), 0, (int)answers.Length);
                }
            }
            catch (Exception) { }
            finally { c.Close(); lock (clients) clients.Remove(c); }
        }

        static bool TryRequest(List<byte> buffer, out MessagePackObject request)
        {
            request = MessagePackObject.Nil;
            if (buffer.Count == 0) return false;
            var ms = new MemoryStream(buffer.ToArray());
            try { request = (MessagePackObject)MessagePackSerializer.Get(typeof(MessagePackObject)).Unpack(ms); }
            catch (Exception) { return false; }
            if (ms.Length - ms.Position < 3) return false;
            buffer.RemoveRange(0, (int)ms.Position + 3);
            return true;
        }

        byte[] Frame(byte[] body)
        {
            if (Gzip)
            {
                var z = new MemoryStream();
                using (var g = new GZipStream(z, CompressionLevel.Fastest, true)) g.Write(body, 0, body.Length);
                body = z.ToArray();
            }
            var f = new byte[5 + body.Length];
            f[0] = (byte)(Gzip ? 1 : 0);
            f[1] = (byte)(body.Length >> 24); f[2] = (byte)(body.Length >> 16); f[3] = (byte)(body.Length >> 8); f[4] = (byte)body.Length;
            Array.Copy(body, 0, f, 5, body.Length);
            return f;
        }

        /// <summary>Closes every client connection, as a server going away would.</summary>
        public void DropClients()
        {
            lock (clients) foreach (var c in clients.ToArray()) c.Close();
        }
        #endregion

        static byte[] Pack(MessagePackObject o)
        {
            var ms = new MemoryStream();
            SerializationContext.Default.GetSerializer<MessagePackObject>().Pack(ms, o);
            return ms.ToArray();
        }

        static MessagePackObject ToMsgPack(object v)
        {
            switch (v)
            {
                case null: return MessagePackObject.Nil;
                case string s: return s;
                case bool b: return b;
                case int i: return i;
                case long l: return l;
                case double d: return d;
                case IEnumerable<string> list: return new MessagePackObject(list.Select(x => (MessagePackObject)x).ToList());
                case IDictionary<string, object> map:
                    var d2 = new MessagePackObjectDictionary();
                    foreach (var kv in map) d2[kv.Key] = ToMsgPack(kv.Value);
                    return new MessagePackObject(d2);
            }
            return v.ToString();
        }

        public void Dispose()
        {
            stop.Cancel();
            DropClients();
            try { http.Stop(); http.Close(); } catch (Exception) { }
            tcp.Stop();
        }
    }
}
