// Stands in for the SBS game server's HTTP front: an HttpListener on 127.0.0.1 that hands each request (verb, path
// and query, body, headers) to SbsServer.Handle and writes its answer back, as the real server answers the SDK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace SbsStandIn
{
    public static class SbsHttpServer
    {
        public const int DefaultPort = 18766;

        private static HttpListener listener;

        public static bool IsRunning => listener != null && listener.IsListening;
        public static int Port { get; private set; }

        /// <summary>The address the SDK sends to, e.g. http://127.0.0.1:18766.</summary>
        public static string Url => "http://127.0.0.1:" + Port;

        /// <summary>A port on 127.0.0.1 that nothing listens on now.</summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free one. Returns the port.</summary>
        public static int Start(int port = DefaultPort)
        {
            if (IsRunning) return Port;
            if (port == 0) port = FreePort();
            var started = new HttpListener();
            started.Prefixes.Add("http://127.0.0.1:" + port + "/");
            started.Start();
            listener = started;
            Port = port;
            Task.Run(() => Serve(started));
            return port;
        }

        public static void Stop()
        {
            if (listener != null) listener.Close();
            listener = null;
        }

        private static async Task Serve(HttpListener server)
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await server.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body = null;
            if (request.HasEntityBody)
            {
                try
                {
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
                {
                    // The client went away before its request had arrived.
                    return;
                }
            }
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string name in request.Headers.AllKeys) headers[name] = request.Headers[name];

            SbsServerResponse answer;
            try
            {
                answer = SbsServer.Handle(request.HttpMethod, request.RawUrl, body, headers);
            }
            catch (Exception e)
            {
                answer = SbsServerResponse.Of(HttpStatusCode.InternalServerError, new JsonObject { ["error"] = e.Message });
            }

            var response = context.Response;
            try
            {
                response.StatusCode = answer.Status;
                foreach (var header in answer.Headers) response.Headers[header.Key] = header.Value;
                var bytes = Encoding.UTF8.GetBytes(answer.Body ?? string.Empty);
                if (bytes.Length > 0)
                {
                    response.ContentType = "application/json";
                    response.ContentLength64 = bytes.Length;
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                // The client went away before its answer was written.
            }
        }
    }
}
