namespace Alsanor.PubSub
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Alsanor.Coroutines;
    using Alsanor.Core.Extensions;
    using WCN = Alsanor.Core.Network;
    using Alsanor.PubSub.Core;
    using Alsanor.PubSub.Network;
    using Alsanor.Services;
    using Alsanor.Services.Authentication;

    /// <summary>
    /// The entry point to Pubsub. starts a websocket connection and handles channel registration
    /// </summary>
    public class PubSubService : IPubSubService, IDisposable
    {
        /// <summary>
        /// The signed query string is appended to this URL in Init.
        /// </summary>
        protected static string endPointUrl { get { return PubSubSettings.EndpointUrl; } }
        
        /// <summary>
        /// The underlying .net ws websocket client for cross platform support
        /// </summary>
        private Socket _socket;
        /// <summary>
        /// For sbs signining of url params
        /// </summary>
        private readonly string _sbsId;
        private readonly UserContext _userContext;
        private IPubSubErrorHandler errorHandler;

        /// <summary>
        /// The used channels that are mapped to their topic for easier retrieval for callers
        /// </summary>
        private readonly Dictionary<string, IChannel> _channelsByTopic =
            new Dictionary<string, IChannel>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PubSubService"/> class.
        /// </summary>
        /// <param name="authentication">An instance of SBS Authentication.</param>
        /// <param name="sbsId">Sbs identifier.</param>
        public PubSubService(SbsAuthentication authentication, string sbsId)
        {
            _userContext = authentication.GetUserContext();
            _sbsId = sbsId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PubSubService"/> class.
        /// </summary>
        /// <param name="userContext">The user context of the logged-in user.</param>
        /// <param name="sbsId">Sbs identifier.</param>
        public PubSubService(UserContext userContext, string sbsId)
        {
            _userContext = userContext;
            _sbsId = sbsId;
        }

        /// <summary>
        /// Ready the socket client and register our listeners
        /// </summary>
        public void Init()
        {
            _socket = Socket.Create();
            // The signature carries the time of Init, so a later reconnect through the same socket
            // reuses that signature and its timestamp.
            var trustedArg = CreateAndSignHandshakeRequest();

            _socket.EndpointURL = $"{endPointUrl}?{trustedArg}";
            // Empty value, so Socket.Init sets no proxy.
            _socket.ProxyURL = string.Empty;

            AddListeners();
        }

        /// <summary>
        /// Connect this instance.
        /// </summary>
        /// <returns>True if connected.</returns>
        public IEnumerator<bool> Connect()
        {
            if (IsConnected())
            {
                return Coroutines.Yield(true);
            }

            // A connect already in progress is awaited, not started again.
            if (_socket.CurrentState == Socket.State.Connecting)
            {
                return Coroutines.ContinueWith(AwaitConnection(), () => IsConnected());
            }

            // Each fresh connect builds a new transport.
            _socket.Init();
            _socket.Connect();
            return Coroutines.ContinueWith(AwaitConnection(), () => IsConnected());
        }

        public void SetErrorHandler(IPubSubErrorHandler handler)
        {
            errorHandler = handler;
        }

        /// <summary>
        /// Check if we are currently connected
        /// </summary>
        /// <returns></returns>
        public bool IsConnected()
        {
            return _socket.IsOpen();
        }

        /// <summary>
        /// close Connection if currently connected
        /// </summary>
        public IEnumerator Disconnect()
        {
            // The wait is chosen before Close; Close sets the state to Closing, so checking
            // afterwards would always report connected as false.
            var waitForEndDisconnect =
                IsConnected() ? AwaitDisconnection() : Coroutines.Empty();
            _channelsByTopic.Clear();
            _socket.Close();
            return waitForEndDisconnect;
        }
        

        /// <summary>
        /// Joins the channel with the specified topic.
        /// </summary>
        /// <typeparam name="T">Type of response.</typeparam>
        /// <param name="topic">The topic to join the channel.</param>
        /// <param name="messageReceived">Message received.</param>
        /// <param name="optionalParams">
        /// Optional parameters as a key value pair
        /// containing query and value
        /// </param>
        /// <returns>True if the join was succesfully see onJoin for more information</returns>
        public IEnumerator<bool> Subscribe<T>(
            string topic,
            Action<T> messageReceived,
            Dictionary<string, object> optionalParams) where T : class
        {
            if (IsSubscribed(topic))
            {
                return Coroutines.Yield(false);
            }

            var channel = CreateChannelAndListenForMessages(topic, messageReceived);
            _channelsByTopic.Add(topic, channel);

            return Coroutines.ContinueWith(
                channel.JoinAndAwait(
                    optionalParams,
                    (T message) => OnError($"There was an error joining : {topic}")),
                (channelState) =>
                {
                    bool state = (channelState == Channel<T>.State.Joined);

                    if (!state)
                    {
                        _channelsByTopic.Remove(topic);
                    }
                    return state;
                });
        }

        /// <summary>
        /// Checks to see if a topic has already been subscribed to.
        /// </summary>
        /// <returns>True if the chat with topic s subscribed</returns>
        /// <param name="topic">The topic we try to subscribe on.</param>
        public bool IsSubscribed(string topic)
        {
            return _channelsByTopic.ContainsKey(topic);
        }

        public void Dispose()
        {
            // Destroying the GameObject runs Socket.OnDestroy, which closes an open transport.
            UnityEngine.Object.Destroy(_socket.gameObject);
        }

        /// <summary>
        /// Creates the and sign request.
        /// </summary>
        /// <returns>The and sign request.</returns>
        private string CreateAndSignHandshakeRequest()
        {
            var handshakeRequest =
                WCN.SbsRequestFactory.PubSub.CreateSocketHandshakeRequest(_userContext);
            return CreateSignedQueryParams(handshakeRequest);
        }

        /// <summary>
        /// Creates the signed query parameters.
        /// </summary>
        /// <returns>The signed query parameters.</returns>
        /// <param name="handshakeRequest">The handshake request to sign.</param>
        private string CreateSignedQueryParams(WCN.SbsRequest handshakeRequest)
        {
            return SbsSigningHandler.SignRequest(
                handshakeRequest,
                DateTime.UtcNow,
                _sbsId);
        }

        /// <summary>
        /// Awaits the connection.
        /// </summary>
        /// <returns>The connection.</returns>
        private IEnumerator AwaitConnection()
        {
            return AwaitLeavingSocketState(Socket.State.Connecting);
        }

        /// <summary>
        /// Awaits the disconnection.
        /// </summary>
        /// <returns>The disconnection.</returns>
        private IEnumerator AwaitDisconnection()
        {
            return AwaitLeavingSocketState(Socket.State.Closing);
        }

        /// <summary>
        /// Awaits the leaving socket state.</summary>
        /// <returns>The scocket state.</returns>
        private IEnumerator AwaitLeavingSocketState(Socket.State inProgressState)
        {
            WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
            while (_socket.CurrentState == inProgressState)
            {
                yield return endOfFrame;
            }
        }

        /// <summary>
        /// Creates and subscribe to a channel based on the topic name
        /// </summary>
        /// <typeparam name="T">Type of response.</typeparam>
        /// <param name="topic">The Topic the channel has been subscribed to.</param>
        /// <param name="messageReceived">The messages received from the server.</param>
        /// <returns>The channel needed to make use of leaving and sending messages.</returns>
        private Channel<T> CreateChannelAndListenForMessages<T>(string topic, Action<T> messageReceived)
            where T : class
        {
            var channel = _socket.MakeChannel<T>(topic);
            channel.On("message", messageReceived);
            return channel;
        }

        /// <summary>
        /// Adds the listeners.
        /// </summary>
        private void AddListeners()
        {
            // Assigns rather than adds, so this replaces any previous OnError handler.
            _socket.OnError = OnError;
        }

        /// <summary>
        /// Callback for receiving errors
        /// </summary>
        /// <param name="description">The error that has been returned.</param>
        private void OnError(string description)
        {
            // Errors are dropped when no handler is set.
            if (AssertExtensions.IsNotNull(errorHandler))
            {
                errorHandler.HandleError(description);
            }
        }
    }
}
