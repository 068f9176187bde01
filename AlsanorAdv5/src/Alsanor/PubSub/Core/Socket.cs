using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.PubSub.Network;

namespace Alsanor.PubSub.Core
{
    /// <summary>
    /// MonoBehaviour that owns one transport, tracks connection state, runs the heartbeat coroutine
    /// and routes incoming messages to channels. Transport callbacks may arrive off the main
    /// thread, so user-facing callbacks are queued and drained in Update.
    /// </summary>
    public class Socket : MonoBehaviour, ISocket, IWebSocketEventHandler
    {
        private ITransport transport;

        public String EndpointURL;
        public String ProxyURL;

        public enum State
        {
            Closed,
            Closing,
            Connecting,
            Open
        }

        public delegate void OnErrorDelegate(string description);
        public delegate void OnOpenDelegate();

        /// <summary>
        /// Seconds between heartbeats; read once when the heartbeat coroutine starts, so changing
        /// it later affects only the next coroutine.
        /// </summary>
        private int HeartbeatInterval = 30;

        public State CurrentState;

        private Coroutine Heartbeat;

        /// <summary>
        /// Monotonic counter behind MakeReference; starts at 0 so the first reference handed out is
        /// "1".
        /// </summary>
        private long reference;

        private readonly Queue<Action> eventsQueuedDelegates = new Queue<Action>();
        private readonly System.Object eventsQueuedDelegatesLock = new System.Object();

        public OnOpenDelegate OnOpen;
        public OnErrorDelegate OnError;

        /// <summary>
        /// Channels are indexed twice: by topic plus join reference for replies to a joined
        /// channel, and by topic alone for messages that carry no join reference.
        /// </summary>
        private Dictionary<ChannelIdentifier, IChannel> channelsByIdentifier = new Dictionary<ChannelIdentifier, IChannel>();
        private Dictionary<string, IChannel> channelsByTopic = new Dictionary<string, IChannel>();
        private readonly System.Object channelsLock = new System.Object();

        public void Awake()
        {
            // Keeps the socket alive across scene loads so the connection is not torn down on a
            // scene change.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Builds the default websocket transport from EndpointURL, so EndpointURL must be set
        /// before this runs.
        /// </summary>
        public void Init()
        {
            transport = new CSharpTransport(EndpointURL, this);

            // A proxy is applied only when ProxyURL parses as an absolute URI; an empty or
            // relative value means a direct connection.
            if (Uri.TryCreate(ProxyURL, UriKind.Absolute, out Uri uri))
            {
                transport.SetProxy(ProxyURL, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Overload that injects a transport, used instead of the parameterless Init; it also
        /// rebinds the transport's event handler to this socket.
        /// </summary>
        public void Init(ITransport transport, string url, int heartbeatInterval = 30)
        {
            this.transport = transport;
            EndpointURL = url;
            HeartbeatInterval = heartbeatInterval;
            transport.SetEventHandler(this);
        }

        public void Connect()
        {
            // Without Init there is no transport, so Connect silently does nothing and the state
            // stays unchanged.
            if (transport == null)
            {
                return;
            }

            this.CurrentState = State.Connecting;
            transport.Open();
        }

        public void Close()
        {
            if (transport != null)
            {
                this.CurrentState = State.Closing;
                // 1000 is the normal-closure websocket close code.
                transport.Close(1000);
            }
            // Channels are dropped even when there is no transport, so a later MakeChannel for the
            // same topic does not hit a duplicate key.
            ClearChannels();
        }

        /// <summary>
        /// Both the transport and the state must agree; the state alone can say Open before the
        /// transport reports it, or the reverse.
        /// </summary>
        public bool IsOpen()
        {
            return transport != null
                && transport.IsOpen()
                && CurrentState == State.Open;
        }

        private void ClearChannels()
        {
            lock (channelsLock)
            {
                channelsByIdentifier.Clear();
                channelsByTopic.Clear();
            }
        }

        private IEnumerator SendHeartbeat()
        {
            // One WaitForSeconds instance is reused on every loop, which avoids allocating a new
            // one on each beat.
            var waitRoutine = new WaitForSeconds(HeartbeatInterval);
            while (true)
            {
                yield return waitRoutine;
                var pingReference = MakeReference();
                // Heartbeat frame with no join reference, addressed to the "phoenix" topic, with
                // an empty payload.
                var payload = new ProtocolTransport(null, pingReference, "phoenix", "heartbeat", new JObject());
                transport.SendPing(payload.Serialize());
            }
        }

        /// <summary>
        /// Starts or stops the heartbeat as the state changes, then runs callbacks queued from
        /// transport threads on the main thread.
        /// </summary>
        private void Update()
        {
            if (CurrentState == State.Open && Heartbeat == null)
            {
                Heartbeat = StartCoroutine(SendHeartbeat());
            }

            if ((CurrentState == State.Closing || CurrentState == State.Closed) && Heartbeat != null)
            {
                StopCoroutine(Heartbeat);
                Heartbeat = null;
            }

            // The lock is held while the actions run, so a callback that queues another event on
            // this thread re-enters the same lock, which a C# lock allows, and the new event runs
            // in the same drain.
            lock (eventsQueuedDelegatesLock)
            {
                while (eventsQueuedDelegates.Any())
                {
                    Action action = eventsQueuedDelegates.Dequeue();
                    action();
                }
            }
        }

        private void OnDestroy()
        {
            // The transport is closed only when it is fully open; a connecting socket is left
            // alone here.
            if (IsOpen())
            {
                transport.Close(1000);
            }
        }

        public void Send(string payload)
        {
            if (IsOpen())
            {
                transport.SendString(payload);
            }
        }

        public void Send(ProtocolTransport transport)
        {
            this.Send(transport.Serialize());
        }

        /// <summary>
        /// Not thread-safe; references are unique only when callers stay on the main thread.
        /// </summary>
        public string MakeReference()
        {
            reference++;
            return reference.ToString();
        }

        public Channel<T> MakeChannel<T>(string topic) where T : class
        {
            // Both Add calls throw on a duplicate topic, so one topic can have only one channel
            // until ClearChannels runs.
            var channel = new Channel<T>(this, topic);
            var identifier = new ChannelIdentifier(topic, channel.JoinReference);

            lock (channelsLock)
            {
                channelsByIdentifier.Add(identifier, channel);
                channelsByTopic.Add(topic, channel);
            }
            return channel;
        }

        private void QueueEventOnMainThread(Action action)
        {
            lock (eventsQueuedDelegatesLock)
            {
                eventsQueuedDelegates.Enqueue(action);
            }
        }

        public void WebSocketOnOpen()
        {
            // The state is set on the transport's thread at once, while OnOpen is deferred to the
            // main thread.
            this.CurrentState = State.Open;
            if (OnOpen != null)
            {
                QueueEventOnMainThread(() => OnOpen());
            }
        }

        public void WebSocketOnClose(string code)
        {
            this.CurrentState = State.Closed;
        }

        /// <summary>
        /// Parses the frame and hands it to the matching channel on the main thread; a frame for an
        /// unknown topic or join reference is dropped.
        /// </summary>
        public void WebSocketOnMessage(string message)
        {
            IChannel channel;
            var transport = new ProtocolTransport(message);

            // if we have a join reference, we can make the channelIdentifier and search for a channel than has joined
            if (!transport.JoinReference.Equals(string.Empty))
            {
                var identifier = new ChannelIdentifier(transport.Topic, transport.JoinReference);
                bool found;
                lock (channelsLock)
                {
                    found = channelsByIdentifier.TryGetValue(identifier, out channel);
                }
                if (found)
                {
                    QueueEventOnMainThread(delegate { channel.Dispatch(transport); });
                }
            }
            // else we try with the topic and fallback to channel that are not joined yet and wait for the next attempt
            else
            {
                bool found;
                lock (channelsLock)
                {
                    found = channelsByTopic.TryGetValue(transport.Topic, out channel);
                }
                if (found)
                {
                    QueueEventOnMainThread(delegate { channel.Dispatch(transport); });
                }
            }
        }

        public void WebSocketOnData(string base64Data)
        {
            Debug.LogFormat("Socket received some data: {0}.", base64Data);
        }

        public void WebSocketOnData(byte[] data)
        {
            Debug.LogFormat("Socket received some binary data: {0}.", data);
        }

        public void WebSocketOnError(string description)
        {
            if (OnError != null)
            {
                QueueEventOnMainThread(delegate { OnError(description); });
            }
        }

        public void WebSocketOnPong(string pongPayload)
        {
            Debug.LogFormat("Socket received a pong message with payload {0}", pongPayload);
        }

        /// <summary>
        /// Creates a new GameObject that hosts the socket; the millisecond Unix time in its name
        /// keeps names distinct between sockets made at different times.
        /// </summary>
        public static Socket Create()
        {
            long milliseconds = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            var gameObjectName = string.Format("Socket_{0}", milliseconds);
            var gameObject = new GameObject(gameObjectName);
            return gameObject.AddComponent(typeof(Socket)) as Socket;
        }
    }
}
