using System;
using System.Collections;
using System.Collections.Generic;

namespace Alsanor.PubSub
{
    /// <summary>
    /// Implements IDisposable, so the owner must Dispose it. Connect and Subscribe yield bool
    /// results, and Subscribe's message type must be a reference type.
    /// </summary>
    public interface IPubSubService : IDisposable
    {
        void Init();
        IEnumerator<bool> Connect();
        IEnumerator Disconnect();

        /// <summary>
        /// A shorthand for a Channel subscription
        /// </summary>
        /// <remarks>When a null paylod is provided the `subscribe` phx_event will be sent to the server. (with no message)</remarks>
        /// <remarks>`null is false` this signifies a lack of message or error(unlikely).</remarks>
        IEnumerator<bool> Subscribe <T> (string topic, Action<T> messageReceived, Dictionary<string, object> optionalParams = null) where T : class;

        #region Status Checking

        bool IsConnected();
        bool IsSubscribed(string topic);

        #endregion

        void SetErrorHandler(Alsanor.PubSub.IPubSubErrorHandler handler);
    }
}
