// Stands in for the SBS real-time message service: a websocket server on 127.0.0.1 (websocket-sharp) speaking the
// Phoenix channel frames [join_ref, ref, topic, event, payload]. The handshake carries the signed SBS headers in its
// query; a user joins "messages/v1/queue/{queue}/{user id}" with {"since": microseconds} and gets the queued messages
// newer than that, then every new one pushed to that queue (SbsMessageQueue), also by another process serving the same
// data folder (a second player's device): the joined queues' files are read again four times a second.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace SbsStandIn
{
    public static class SbsPubSubServer
    {
        public const int DefaultPort = 18765;
        public const string ServicePath = "/pubsub/v1/users/websocket";

        private static WebSocketServer server;
        private static Timer poll;
        internal static readonly ConcurrentDictionary<string, PubSubSession> Sessions = new ConcurrentDictionary<string, PubSubSession>();

        public static bool IsRunning => server != null && server.IsListening;
        public static int Port { get; private set; }

        /// <summary>The address a client connects to, e.g. ws://127.0.0.1:18765/pubsub/v1/users/websocket.</summary>
        public static string Url => string.Format("ws://127.0.0.1:{0}{1}", Port, ServicePath);

        /// <summary>Starts listening on 127.0.0.1; port 0 takes a free one. Returns the port.</summary>
        public static int Start(int port = DefaultPort)
        {
            if (IsRunning) return Port;
            if (port == 0) port = SbsHttpServer.FreePort();
            server = new WebSocketServer(IPAddress.Loopback, port);
            server.AddWebSocketService<PubSubSession>(ServicePath);
            server.Start();
            Port = port;
            SbsMessageQueue.Pushed -= Deliver;
            SbsMessageQueue.Pushed += Deliver;
            poll = new Timer(_ =>
            {
                // A queue's file that a test's clean-up removes while it is read is read again at the next tick.
                try { foreach (var session in Sessions.Values) session.Poll(); }
                catch (System.IO.IOException) { }
            }, null, 250, 250);
            return port;
        }

        public static void Stop()
        {
            SbsMessageQueue.Pushed -= Deliver;
            poll?.Dispose();
            poll = null;
            if (server != null) server.Stop();
            server = null;
            Sessions.Clear();
        }

        internal static string Topic(string queue, string userId)
        {
            return string.Format("messages/v1/queue/{0}/{1}", queue, userId);
        }

        private static void Deliver(string queue, string userId, JsonObject message)
        {
            var topic = Topic(queue, userId);
            foreach (var session in Sessions.Values)
            {
                session.Deliver(topic, message);
            }
        }
    }

    internal class PubSubSession : WebSocketBehavior
    {
        private string userId;
        private readonly ConcurrentDictionary<string, string> joinReferences = new ConcurrentDictionary<string, string>();
        // The latest message's timestamp sent on each joined topic: a message comes once, by push or by poll.
        private readonly ConcurrentDictionary<string, long> delivered = new ConcurrentDictionary<string, long>();

        public PubSubSession()
        {
            // The signature is checked in the handshake, so that the session is open at once when it is accepted: frames
            // that the client sends while OnOpen still runs would be queued, and websocket-sharp hands that queue on with
            // delegate BeginInvoke, which .NET does not support (the connection would be dropped).
            OriginValidator = origin => (userId = SignedUser()) != null;
        }

        // The user whose signed headers the handshake's query carries; null when the signature is not valid.
        private string SignedUser()
        {
            var query = Context.QueryString;
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in query.AllKeys)
            {
                if (key != null) headers[key] = query[key];
            }
            return SbsServer.VerifySignature("GET", SbsPubSubServer.ServicePath, headers) ? headers["x-sbs-user-id"] : null;
        }

        protected override void OnOpen()
        {
            SbsPubSubServer.Sessions[ID] = this;
        }

        protected override void OnClose(CloseEventArgs e)
        {
            SbsPubSubServer.Sessions.TryRemove(ID, out _);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            if (!e.IsText || userId == null) return;
            JsonArray frame;
            try
            {
                frame = JsonNode.Parse(e.Data) as JsonArray;
            }
            catch (System.Text.Json.JsonException)
            {
                return;
            }
            if (frame == null || frame.Count != 5) return;
            var joinReference = (string)frame[0];
            var reference = (string)frame[1];
            var topic = (string)frame[2];
            var eventName = (string)frame[3];
            var payload = frame[4] as JsonObject ?? new JsonObject();

            if (topic == "phoenix" && eventName == "heartbeat")
            {
                Reply(null, reference, topic, "ok");
            }
            else if (eventName == "phx_join")
            {
                var parts = topic.Split('/');
                bool own = parts.Length == 5 && parts[0] == "messages" && parts[2] == "queue" && parts[4] == userId;
                if (!own)
                {
                    Reply(joinReference, reference, topic, "error");
                    return;
                }
                long since = payload["since"] == null ? 0 : (long)payload["since"];
                delivered[topic] = since;
                joinReferences[topic] = joinReference;
                Reply(joinReference, reference, topic, "ok");
                foreach (var message in SbsMessageQueue.Since(parts[3], userId, since))
                {
                    Deliver(topic, (JsonObject)message);
                }
            }
            else if (eventName == "phx_leave")
            {
                joinReferences.TryRemove(topic, out _);
                Reply(joinReference, reference, topic, "ok");
            }
            else
            {
                Reply(joinReference, reference, topic, "error");
            }
        }

        internal void Poll()
        {
            foreach (var topic in joinReferences.Keys)
            {
                foreach (var message in SbsMessageQueue.Since(topic.Split('/')[3], userId, delivered.GetValueOrDefault(topic)))
                {
                    Deliver(topic, (JsonObject)message);
                }
            }
        }

        internal void Deliver(string topic, JsonObject message)
        {
            lock (delivered)
            {
                if (State != WebSocketState.Open || !joinReferences.TryGetValue(topic, out var joinReference)) return;
                if ((long)message["timestamp"] <= delivered.GetValueOrDefault(topic)) return;
                delivered[topic] = (long)message["timestamp"];
                Send(new JsonArray(joinReference, null, topic, "message", message.DeepClone()).ToJsonString());
            }
        }

        private void Reply(string joinReference, string reference, string topic, string status)
        {
            var payload = new JsonObject { ["status"] = status, ["response"] = new JsonObject() };
            Send(new JsonArray(joinReference, reference, topic, "phx_reply", payload).ToJsonString());
        }
    }
}
