using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace LuaFramework {
    /// <summary>
    /// Downloads one file to disk on a worker thread; size, progress and the error flag are read
    /// from the main thread. A failure is reported once, by the error flag alone, so that the
    /// caller restarts from its Update; onError is not called from the worker thread.
    /// </summary>
    public class HttpDownLoad {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private CancellationTokenSource cancel;

        public long totalLength;
        public long fileLength;
        public float progress;
        public int error;

        public HttpDownLoad() {
        }

        public void DownLoad(string url, string savePath, Action onComplete, Action onError) {
            cancel = new CancellationTokenSource();
            CancellationToken token = cancel.Token;
            Task.Run(async () => {
                try {
                    using (HttpResponseMessage resp = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token)) {
                        resp.EnsureSuccessStatusCode();
                        totalLength = resp.Content.Headers.ContentLength ?? 0;
                        using (Stream input = await resp.Content.ReadAsStreamAsync(token))
                        using (FileStream output = File.Create(savePath)) {
                            byte[] buffer = new byte[64 * 1024];
                            int read;
                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0) {
                                output.Write(buffer, 0, read);
                                fileLength += read;
                                if (totalLength > 0) progress = (float)fileLength / totalLength;
                            }
                        }
                    }
                    progress = 1;
                    if (onComplete != null) onComplete();
                }
                catch (OperationCanceledException) {
                }
                catch (Exception e) {
                    UnityEngine.Debug.LogError("HttpDownLoad " + url + ":" + e.Message);
                    error = 1;
                }
            });
        }

        public void Close() {
            if (cancel != null) {
                cancel.Cancel();
                cancel = null;
            }
        }
    }
}
