using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using Alsanor.PubSub.Core.Types;

namespace Alsanor.PubSub.Core
{
    /// <summary>
    /// A channel on one topic of a socket. Join sends phx_join with the given parameters and waits
    /// for the server's reply; afterwards every frame of a registered event is turned into a T and
    /// handed to its callback.
    /// </summary>
    public class Channel<T> : IChannel where T : class
    {
        public enum State
        {
            Closed,
            Joining,
            Joined,
            Errored
        }

        /// <summary>
        /// How long a join waits for its reply, in real seconds (the reply comes from the network).
        /// </summary>
        public static double JoinTimeoutInSeconds = 10;

        private readonly ISocket socket;
        private readonly Dictionary<string, Action<T>> callbacks = new Dictionary<string, Action<T>>();
        private Action<T> joinError;

        public string Topic { get; private set; }
        public string JoinReference { get; private set; }
        public State CurrentState { get; private set; }

        public Channel(ISocket socket, string topic)
        {
            this.socket = socket;
            Topic = topic;
            JoinReference = socket.MakeReference();
            CurrentState = State.Closed;
        }

        /// <summary>
        /// Registers the callback of an event; one callback per event.
        /// </summary>
        public void On(string eventName, Action<T> callback)
        {
            if (callbacks.ContainsKey(eventName))
            {
                throw new CallbackAlreadyRegistered(string.Format("{0} already has a callback on {1}", eventName, Topic));
            }
            callbacks.Add(eventName, callback);
        }

        /// <summary>
        /// Joins and yields the state the join ended in: Joined, Errored (the reply was an error or
        /// did not come in time; onError gets the reply's response) or Closed.
        /// </summary>
        public IEnumerator<State> JoinAndAwait(Dictionary<string, object> optionalParams, Action<T> onError)
        {
            joinError = onError;
            CurrentState = State.Joining;
            var payload = optionalParams == null ? new JObject() : JObject.FromObject(optionalParams);
            socket.Send(new ProtocolTransport(JoinReference, JoinReference, Topic, Events.JOIN_EVENT, payload));

            var clock = Stopwatch.StartNew();
            while (CurrentState == State.Joining && clock.Elapsed.TotalSeconds < JoinTimeoutInSeconds)
            {
                yield return CurrentState;
            }

            if (CurrentState == State.Joining)
            {
                CurrentState = State.Errored;
                Fail(null);
            }
            yield return CurrentState;
        }

        public bool Dispatch(ProtocolTransport protocolTransport)
        {
            if (protocolTransport.Event == Events.REPLY_EVENT)
            {
                if (protocolTransport.Reference != JoinReference || CurrentState != State.Joining)
                {
                    return false;
                }
                bool ok = (string)protocolTransport.Payload["status"] == "ok";
                CurrentState = ok ? State.Joined : State.Errored;
                if (!ok)
                {
                    Fail(protocolTransport.Payload["response"]);
                }
                return true;
            }

            if (protocolTransport.Event == Events.ERROR_EVENT || protocolTransport.Event == Events.CLOSE_EVENT)
            {
                CurrentState = protocolTransport.Event == Events.ERROR_EVENT ? State.Errored : State.Closed;
                return true;
            }

            Action<T> callback;
            if (!callbacks.TryGetValue(protocolTransport.Event, out callback))
            {
                return false;
            }
            callback(protocolTransport.Payload.ToObject<T>());
            return true;
        }

        private void Fail(JToken response)
        {
            if (joinError != null)
            {
                joinError(response == null || response.Type == JTokenType.Null ? null : response.ToObject<T>());
            }
        }
    }
}
