// Stands in for the Unity engine's web transport: one HTTP(S) transfer through System.Net.Http.HttpClient on a
// worker, its body read in chunks that the main thread takes on its frames; file:// URLs read the file. A host
// that the game names goes to this machine where the setting ADV5_HOSTS ("host=base;host=base") names it: the
// request's path and query follow the base (http://127.0.0.1:<port>/... or a file:// folder).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebTransfer
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AutomaticDecompression = System.Net.DecompressionMethods.All }) { Timeout = Timeout.InfiniteTimeSpan };

        internal readonly ConcurrentQueue<byte[]> chunks = new ConcurrentQueue<byte[]>();
        internal readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly ManualResetEventSlim finished = new ManualResetEventSlim();
        volatile bool aborted;
        static int running;
        internal long status, contentLength = -1;
        internal string reason, error;

        internal static WebTransfer Start(string method, string url, IDictionary<string, string> headers, byte[] body, string contentType, int timeoutSeconds)
        {
            url = OnThisMachine(url);
            var t = new WebTransfer();
            if (timeoutSeconds > 0) t.cancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            Interlocked.Increment(ref running);
            Task.Run(() => t.Run(method, url, new Dictionary<string, string>(headers), body, contentType));
            return t;
        }

        static string OnThisMachine(string url)
        {
            var hosts = Environment.GetEnvironmentVariable("ADV5_HOSTS");
            if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(url, UriKind.Absolute, out var uri) || uri.IsFile) return url;
            foreach (var entry in hosts.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return entry.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        async Task Run(string method, string url, Dictionary<string, string> headers, byte[] body, string contentType)
        {
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(new Uri(url).AbsolutePath);
                    if (!File.Exists(path)) { status = 404; reason = "Not Found"; return; }
                    byte[] bytes = File.ReadAllBytes(path);
                    status = 200; reason = "OK"; contentLength = bytes.Length;
                    chunks.Enqueue(bytes);
                    return;
                }
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    if (contentType != null) request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                foreach (var h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    {
                        request.Content ??= new ByteArrayContent(new byte[0]);
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                contentLength = response.Content.Headers.ContentLength ?? -1;
                reason = response.ReasonPhrase;
                status = (long)response.StatusCode;
                using var stream = await response.Content.ReadAsStreamAsync(cancel.Token);
                var buffer = new byte[65536];
                int n;
                while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, cancel.Token)) > 0) chunks.Enqueue(buffer.AsSpan(0, n).ToArray());
            }
            catch (OperationCanceledException) { error = aborted ? "Request aborted" : "Request timeout"; }
            catch (HttpRequestException e) { error = e.InnerException is System.Net.Sockets.SocketException s && s.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound ? "Cannot resolve destination host" : "Cannot connect to destination host"; }
            catch (Exception e) { error = e.Message; }
            finally
            {
                finished.Set();
                Interlocked.Decrement(ref running);
            }
        }

        // Waits a while for the transfer to end, so that a frame loop that runs faster than the network
        // still sees a quick local answer on the next frame; true once it has ended.
        internal bool Wait(int milliseconds) => finished.Wait(milliseconds);

        // Waits a while for the transfers in flight to end (Engine.Reset), so that none reaches the server after the run.
        internal static void WaitForAll(int milliseconds) => SpinWait.SpinUntil(() => Volatile.Read(ref running) == 0, milliseconds);

        internal void Abort()
        {
            aborted = true;
            cancel.Cancel();
        }
    }
}
