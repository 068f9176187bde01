using System;

namespace Alsanor.PubSub.Core.Types
{
    /// <summary>
    /// Exception that is thrown when an active Phoenix Channel is not yet joined.
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class ChannelNotJoined : Exception
    {
        public ChannelNotJoined() {}

        public ChannelNotJoined(string message) : base(message) {}

        public ChannelNotJoined(string message, Exception inner) : base(message, inner) {}
    }
}
