// Stands in for the common part of NLog for Unity's socket appenders (NLog.Unity): no socket is opened here, so no client is ever connected and every line waits in the history that a connecting client would be sent first.
using System.Collections.Generic;

namespace NLog.Unity
{
    public abstract class SocketAppender : AppenderBehaviour
    {
        const int MaxHistory = 1000;

        readonly Queue<string> history = new Queue<string>();

        protected override void Send(Logger logger, LogLevel logLevel, string message)
        {
            lock (history)
            {
                history.Enqueue("[" + logLevel.ToString().ToUpperInvariant() + "] " + logger.name + ": " + message);
                if (history.Count > MaxHistory) history.Dequeue();
            }
        }
    }
}
