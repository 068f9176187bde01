using System;

namespace Alsanor.PubSub.Core.Types
{
    /// <summary>
    /// Exception that is thrown when a callback is registered mor than once.
    /// </summary>
    /// <seealso cref="System.Exception" />
    public class CallbackAlreadyRegistered : Exception
    {
        public CallbackAlreadyRegistered() {}

        public CallbackAlreadyRegistered(string message) : base(message) {}

        public CallbackAlreadyRegistered(string message, Exception inner) : base(message, inner) {}
    }
}
