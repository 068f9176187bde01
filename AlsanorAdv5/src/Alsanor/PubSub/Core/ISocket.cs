using Alsanor.PubSub.Core.Types;

namespace Alsanor.PubSub.Core
{
    /// <summary>
    /// An interface, with a proper API that can be used to 
    /// adapt to various channel implementations.
    /// 
    /// The semantics ports lowelevel socket interface found in the socket.js ref implementation.
    /// The next step, will be to port the wire format to a binary protocol.
    /// 
    /// </summary>
    public interface ISocket
    {
        /// <summary>
        /// The string overload sends the payload text as given, while the other overload takes a
        /// structured ProtocolTransport. MakeChannel requires a reference type for T.
        /// </summary>
        void Send(string payload);
        void Send (ProtocolTransport transport);

        /// <summary>
        /// Gets the current reference index. Useful for filtering incomming messages.
        /// </summary>
        /// <returns>The reference number for this socket instance.</returns>
        /// <remarks>In the javascript client implementation, `makeRef` methods increments a vendor global.</remarks>
        string MakeReference ();

        /// <summary>
        /// Primary api for returning an object that can publish and `SUBSCRIBE` to messages
        /// </summary>
        /// <returns>Returns a proper channel implementation for passed channelName.</returns>
        /// <param name="topic">The topic name.</param>
        /// <remarks>The generic type alows the interface to be statically typed to the binding.</remarks>
        Channel<T> MakeChannel<T>(string topic) where T : class;
    }
}
