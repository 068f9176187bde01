using Alsanor.PubSub.Core.Types;

namespace Alsanor.PubSub.Core
{
    /// <summary>
    /// Sends and receives messages on arbitrary topics.
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// Returns a bool outcome for the given transport message.
        /// </summary>
        bool Dispatch(ProtocolTransport protocolTransport);
    }
}
